using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using SimpleJSON;

/// <summary>
/// Helpers the scripts share: popups and NGUI children, sprites and labels, saved data, and the
/// protocol helpers that read the server's replies.
/// </summary>
public static class Extensions
{
	// ---- protocol helpers (GetJSJONData, GetRevStatus, SetConnecter) ----

	// ---- end of protocol helpers ----
}
