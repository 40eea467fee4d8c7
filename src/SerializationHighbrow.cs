/*
 * Converts any serializable object to a Base64 string of BinaryFormatter bytes and back, keeping
 * the last result in a Unity-serialized field. The parameterless DeSerialize rebuilds the object
 * from that field.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.IO;

[System.Serializable]
public class SerializationHighbrow
{
    [SerializeField]
    public string serializedString;

    public string Serialize(System.Object obj)
	{
        BinaryFormatter bf = new BinaryFormatter();
		MemoryStream ms = new MemoryStream();
		
		// Throws if obj's type is not marked serializable.
		bf.Serialize(ms, obj);

        // Stored so the parameterless DeSerialize can rebuild the object later.
        serializedString = Convert.ToBase64String(ms.ToArray());

        return Convert.ToBase64String(ms.ToArray());
	}
	
	public System.Object DeSerialize(string data)
	{
		// Throws FormatException on text that is not Base64.
		MemoryStream memStream = new MemoryStream(Convert.FromBase64String(data));
		BinaryFormatter binForm = new BinaryFormatter();
		return binForm.Deserialize(memStream);

	}
    public System.Object DeSerialize()
    {
        // Throws when Serialize has not yet filled the field.
        MemoryStream memStream = new MemoryStream(Convert.FromBase64String(serializedString));
        BinaryFormatter binForm = new BinaryFormatter();
        return binForm.Deserialize(memStream);

    }
}
