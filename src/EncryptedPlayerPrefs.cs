using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps the plain value in PlayerPrefs under its own key, with a check value beside it. A value whose
/// check does not match, because it was changed behind this class's back, or a key never set, reads as
/// the default.
/// </summary>
public static class EncryptedPlayerPrefs
{
	public static int GetInt( string key )
	{
		return GetInt( key, 0 );
	}
	
	public static int GetInt( string key, int defaultValue )
	{
		int value = PlayerPrefs.GetInt( key, defaultValue );
		return IsChecked( key, value.ToString() ) ? value : defaultValue;
	}
	
	public static void SetInt( string key, int value )
	{
		PlayerPrefs.SetInt( key, value );
		PlayerPrefs.SetString( key + "_Check", CheckValue( key, value.ToString() ) );
	}
	
	public static string GetString( string key, string defaultValue )
	{
		string value = PlayerPrefs.GetString( key, defaultValue );
		return IsChecked( key, value ) ? value : defaultValue;
	}
	
	static bool IsChecked( string key, string value )
	{
		return PlayerPrefs.GetString( key + "_Check" ) == CheckValue( key, value );
	}
	
	static string CheckValue( string key, string value )
	{
		using( MD5 md5 = MD5.Create() )
			return BitConverter.ToString( md5.ComputeHash( Encoding.UTF8.GetBytes( "BTC:" + key + ":" + value ) ) );
	}
}
