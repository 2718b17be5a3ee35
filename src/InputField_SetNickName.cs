/*
 * Edits the player's nickname through an InputField. OnEnable shows the stored name, EndEdit
 * checks the typed text and sends a registration request, and the completion handler either saves
 * the sent name or restores the field.
 */
using UnityEngine;
using UnityEngine.UI;
using JsonFx.Json;
using DefineType;
using MiniGame;
using System.Text.RegularExpressions;

public class InputField_SetNickName : MonoBehaviour {

	/// <summary>
	/// Name from the last accepted EndEdit; the completion handler saves this, not the field's
	/// current text.
	/// </summary>
	string sentNickName;

	public void OnEnable() {
		GetComponent< InputField >().text = InstantDeviceID.Instance.GetNickName();
	}

	public void OnDisable() {
	}

	public void EndEdit() {
		string nickName = GetComponent< InputField >().text;

		bool IsRegist = true;
		if( nickName.Length > 0 ) {
			// Keeps the first 9 characters; e.g. Player_One12 becomes Player_On, which then fails
			// on the underscore and is reverted to the stored name.
			if( nickName.Length > 9 ) {
				nickName = nickName.Substring( 0, 9 );
			}

            foreach (char c in nickName.ToCharArray() ) {
                if( CheckEnglishNumber(c.ToString()) == false ) {
                    IsRegist = false;
                    break;
                }
            }
		} else {
			IsRegist = false;
		}

		// Resubmitting the current name sends no request; the field is just reset.
		if( nickName.Equals( InstantDeviceID.Instance.GetNickName() ) ) {
			IsRegist = false;
		}

		if( IsRegist ) {
			sentNickName = nickName;
			Protocol_RegistNickName.Request( new System.Action<ResponseCode, string>( Protocol_RegistNickName_Complete ), nickName );	
		} else {
			GetComponent< InputField >().text = InstantDeviceID.Instance.GetNickName();
		}
	}

	public void Protocol_RegistNickName_Complete( ResponseCode rCode, string rDataStr ) {
		if( rCode == ResponseCode.Success ) {
			RES_RegistNickName _data = JsonReader.Deserialize<RES_RegistNickName>( rDataStr );

			InstantDeviceID.Instance.SetNickName( sentNickName );
		} else if( rCode == ResponseCode.Fail ) {
			GetComponent< InputField >().text = InstantDeviceID.Instance.GetNickName();
		}
	}

	/// <summary>
	/// True when the string contains an ASCII letter or digit. EndEdit passes one character at a
	/// time, so each character must itself be one.
	/// </summary>
	public bool CheckEnglishNumber( string letter ) {
		bool isCheck = true;

		Regex regex = new Regex( "[a-zA-Z]" );
		bool isLetter = regex.IsMatch( letter );

		Regex regex2 = new Regex( "[0-9]" );
		bool isDigit = regex2.IsMatch( letter );

		if( isLetter == false && isDigit == false ) {
			isCheck = false;
		}

		return isCheck;
	}
}
