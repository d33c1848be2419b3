/*
 * Unity component whose Awake and Update hooks are both empty.
 */
using UnityEngine;

public class BGLoader : MonoBehaviour
{
    void Awake()
    {

    }

    void Update()
    {
    }
}
