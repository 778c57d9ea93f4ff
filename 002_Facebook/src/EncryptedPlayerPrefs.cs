using UnityEngine;

public class EncryptedPlayerPrefs 
{
	
	//stores all the keys used. 
	//never used explicitly, accesed by key index that changes with every encryption
	public static string[] keys; 

	//call InitializeKeys directly above class body to initialize early in execution
	public static bool keysInitialized = InitializeKeys(); 
	public static bool InitializeKeys()
	{
		keys = new string[5];
		keys[0] = "CHECKSUM_KEY_0";
		keys[1] = "CHECKSUM_KEY_1";
		keys[2] = "CHECKSUM_KEY_2";
		keys[3] = "CHECKSUM_KEY_3";
		keys[4] = "CHECKSUM_KEY_4";
		
		return true;
	}
	
	public static void Init(){} //prompts static initializer
	
	public static string SimpleEncrypt(string s)
	{
		string r = string.Empty;
		for(int j = 0; j < s.Length; j++)
		{
			char c = s[j];
			int i = c + 358 + (c * 57);
								
			while(i > (int)'z')
			{
				i -= 122;
			}
			
			while(i < (int)'0')
			{
				i += 48;
			}
		
			r += (char)i;
		}
		
		return r;
	}
	
	//saves encryption checksum
	public static void SaveEncryption(string key, string type, string value)
	{
		int rand = (int)Mathf.Floor(Random.value * keys.Length); //key index is decided randomly each encryption
		string encryptionKey = keys[rand];
		string encrypted = SimpleEncrypt(type + encryptionKey + value);
		
		PlayerPrefs.SetString(key + "_checksum", encrypted);
		PlayerPrefs.SetInt(key + "_used_key", rand);
		PlayerPrefs.SetString(key + "_type", type);
	}
	
	//checks if a value has been tampered with
	public static bool CheckEncryption(string key, string type, string value)
	{
		int i = PlayerPrefs.GetInt(key + "_used_key");
		string encryptionKey = keys[i];
		string checkSum = SimpleEncrypt(type + encryptionKey + value);

		bool hasKey = PlayerPrefs.HasKey(key + "_checksum");
		if(!hasKey)
			return false;
		
		string keySum = PlayerPrefs.GetString(key + "_checksum");
		return keySum == checkSum;
	}
	
	//Sets int value with checksum
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		SaveEncryption(key,"int",value.ToString());
	}

	//Sets float value with checksum
	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
		SaveEncryption(key,"float",Mathf.Floor(value * 1000f).ToString());
	}

	//Sets string value with checksum
	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		SaveEncryption(key,"string",value);
	}

	//Gets int value with checksum. Returns 0 if no value or if not valid
	public static int GetInt(string key)
	{
		return GetInt(key, 0);
	}

	//Gets float value with checksum. Returns 0f if no value or if not valid
	public static float GetFloat(string key)
	{
		return GetFloat(key, 0f);
	}

	//Gets string value with checksum. Returns string.Empty if no value or if not valid
	public static string GetString(string key)
	{
		return GetString(key, string.Empty);
	}

	//Gets int value with checksum. Returns defaultValue if no value or if not valid
	public static int GetInt(string key, int defaultValue)
	{
		int value = PlayerPrefs.GetInt(key);
		if(!CheckEncryption(key,"int",value.ToString()))
			return defaultValue;
		return value;
	}

	//Gets float value with checksum. Returns defaultValue if no value or if not valid
	public static float GetFloat(string key, float defaultValue)
	{
		float value = PlayerPrefs.GetFloat(key);
		if(!CheckEncryption(key,"float",Mathf.Floor(value * 1000f).ToString()))
			return defaultValue;
		return value;
	}

	//Gets string value with checksum.Returns defaultValue if no value or if not valid
	public static string GetString(string key, string defaultValue)
	{
		string value = PlayerPrefs.GetString(key);
		if(!CheckEncryption(key,"string",value))
			return defaultValue;
		return value;
	}

	//gets string representation of prefKey of type
	private static string getValue(string key, string type)
	{
		if(type == "string"){
			return PlayerPrefs.GetString(key);
		}else if(type == "int"){
			int v = PlayerPrefs.GetInt(key);
			return v.ToString();
		}else if(type == "float"){
			float v = PlayerPrefs.GetFloat(key);
			return Mathf.Floor(v * 1000f).ToString();
		}
		return string.Empty;
	}

	public static bool HasKey(string key)
	{
		if(!PlayerPrefs.HasKey(key))
			return false;
		string type = PlayerPrefs.GetString(key + "_type");
		string value = getValue(key,type);
		if(!CheckEncryption(key,type,value)){
			return false;
		}
		return true;
	}
	
	//deletes key and associated encrypted fields
	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.DeleteKey(key + "_checksum");
		PlayerPrefs.DeleteKey(key + "_used_key");
		PlayerPrefs.DeleteKey(key + "_type");
	}
}
