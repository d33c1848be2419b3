/*
 * Field-only record for one scenario step: text, effect, bundle, face, background and sound names.
 */
using UnityEngine;
using System;

public class ScenarioParts  {
	public Int32 MainGroupIdx;
	public string Charter;
	public string Text;
	public Int32 FinshTerm;
	public Int32 DeleteAllFace;
	public Int32 CharPos;
	public ScenarioEffect effect;
	public string bundleName;
	public string face_name;
	public string BGPrefabs;
	public string SoundID;
}
