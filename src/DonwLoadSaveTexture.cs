using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Shows a picture the server names by URL (banners, reward logos). A picture downloaded once is
/// kept in persistentDataPath under its file name and taken from there the next time.
/// </summary>
public class DonwLoadSaveTexture : MonoBehaviour
{
	static string GetLocalPath(string url)
	{
		return Path.Combine(Application.persistentDataPath, Path.GetFileName(url));
	}

	/// <summary>
	/// The kept copy of the picture at url, or null when it has not been downloaded yet.
	/// </summary>
	public Texture2D LoadTextureFromLocalDisk(string url)
	{
		string path = GetLocalPath(url);
		if (!File.Exists(path))
			return null;
		Texture2D texture = new Texture2D(2, 2, TextureFormat.RGB24, false);
		texture.LoadImage(File.ReadAllBytes(path));
		return texture;
	}

	public void AttachTexture(Texture2D texture, GameObject target)
	{
		target.GetComponent<Renderer>().material.mainTexture = texture;
	}

	/// <summary>
	/// Downloads the picture while tempTarget (a stand-by picture) shows, keeps it, and puts it on
	/// target. A failed download leaves the stand-by picture.
	/// </summary>
	public IEnumerator SaveAndAttachTexture(string url, GameObject target, GameObject tempTarget)
	{
		WWW www = new WWW(url);
		yield return www;

		if (www.error != null)
			yield break;

		File.WriteAllBytes(GetLocalPath(url), www.bytes);
		Texture2D texture = new Texture2D(2, 2, TextureFormat.RGB24, false);
		texture.LoadImage(www.bytes);
		AttachTexture(texture, target);
		tempTarget.SetActive(false);
	}
}
