using UnityEngine;

// On the init scene: starts the services, restores the saved language, then opens the title.



public class reinit_behavior : MonoBehaviour
{
	void Start()
	{
		flurry_handler.initialize( true, false );
		IAP_handler.initialize();
		if( globals.use_gamecenter )
			gamecenter_handler.initialize();

		string language = PlayerPrefs.GetString( "language" );
		if( language != string.Empty )
			Localization.instance.currentLanguage = language;

		Application.LoadLevel( "moon_title" );
	}
}
