/*
 * Shows a log-in box. Each frame, Update compares the typed text with the stored owner name and
 * password. The button loads scene index 2 only when both matched; otherwise it logs a message.
 */
using UnityEngine;

public class LogIn : MonoBehaviour
{
	public GUISkin mySkin;
	
	public int GeneralWidth;	
	public int LoaderHeight;
	public int LoaderWidth;
	public int LogHeight;
	public int LogWidth;	
	public string PlayerUsername;
	public string PlayerPassword;	
	public int UserHeight;
	public int UserWidth;
	public int PassHeight;
	public int PassWidth;
	public string GameOwner;
	public string GameOwnerPassword;	
	public bool UsernameCORRECT;
	public bool PasswordCORRECT;
	
	public LogIn()
	{		
		
		GeneralWidth = 73;
		LoaderHeight = 10;
		LoaderWidth = 10;
		LogHeight = 101;
		LogWidth = 163;		
		PlayerUsername = string.Empty;
		PlayerPassword = string.Empty;		
		UserHeight = 35;
		UserWidth = 1;
		PassHeight = 65;
		PassWidth = 1;		
		GameOwner = "GameOwner";
		GameOwnerPassword = "PASSWORD_PLACEHOLDER";
	}

	public void Update()
	{

		if (PlayerUsername == GameOwner)
			UsernameCORRECT = true;
		else
			UsernameCORRECT = false;
		
		if (PlayerPassword == GameOwnerPassword)
			PasswordCORRECT = true;
		else
			PasswordCORRECT = false;
		
		
	}
	public void OnGUI()
	{
		bool login = true;
		
		GUI.skin = mySkin;
		// The box's x comes from LoaderHeight and its y from LoaderWidth.
		GUI.Box( new Rect(LoaderHeight, LoaderWidth, 220, 120), "Log-in");
		// The text area returns the edited string, and storing it back keeps the field's contents
		// across frames.
		PlayerUsername = GUI.TextArea(new Rect(GeneralWidth, UserHeight, 100, 20), PlayerUsername);
		PlayerPassword = GUI.TextArea(new Rect(GeneralWidth, PassHeight, 100, 20), PlayerPassword);
		
		// The flags come from Update, so they reflect the text as it stood before this GUI pass.
		if(GUI.Button (new Rect(LogWidth, LogHeight, 60,25 ), "Log-In"))
		{
			if (UsernameCORRECT == login && PasswordCORRECT == login)
				Application.LoadLevel(2);			
			else
				Debug.Log("Username or Password was Incorrect");
		}
	}
}
