/*
 * On-screen log panel. Text passed to ulog, and every Unity log message received after OnEnable,
 * is appended to msg, which OnGUI draws as one tall label.
 */
using UnityEngine;
using UnityEngine.UI;

public class javacallunity : MonoBehaviour
{
	string msg = "1111111111111111111111111111111111";

	public void ulog( string sss )
	{
		msg += ( "\n" + sss );
	}

	void OnGUI()
	{  
		GUI.Label( new Rect( 500, 10, 200, 1920 ), msg );
	}

	void OnEnable()
	{ 
		Application.logMessageReceived += HandleLog; 
	}

	void HandleLog( string logString, string stackTrace, LogType type )
	{  
		msg += ( "\n" + logString ); 
	} 
}
