/*
 * Shows this object only when it matches the device language, and any language other than English
 * or Korean counts as English; e.g. a Japanese device shows only the English-tagged objects.
 */
using UnityEngine;

public class LocalizationOnOff : MonoBehaviour {
	public SystemLanguage selectLanguage;

	public void OnEnable() {
		var languageType = Application.systemLanguage;

		if( languageType == SystemLanguage.English || languageType == SystemLanguage.Korean ) {

		} else {
			//영어로
			languageType = SystemLanguage.English;
		}


		if( languageType == selectLanguage ) {
			gameObject.SetActive( true );
		} else {
			gameObject.SetActive( false );		
		}
	}
}
