/*
 * Caches the Reporter on this GameObject in Awake and forwards every OnGUI call to its OnGUIDraw.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour
{
	private Reporter reporter;
	
	private void Awake ()
	{
		reporter = gameObject.GetComponent<Reporter>();
	}
	
	private void OnGUI ()
	{
		reporter.OnGUIDraw();
	}
}
