using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Base of the collections saved as XML: a collection is written to fileName + ".xml" in the persistent data folder.
/// </summary>
[System.Serializable]
public class BaseCollection
{
	protected string fileName = string.Empty;

	public BaseCollection()
	{

	}

	/// <summary>
	/// Writes this collection to its file, serialized as T.
	/// </summary>
	protected void saveGeneric<T>()
	{
		string path = getPath(fileName + ".xml");
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using(FileStream stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream, this);
		}
	}

	/// <summary>
	/// Reads the collection saved in this collection's file.
	/// </summary>
	/// <returns>The saved collection, or null when there is no file.</returns>
	protected T loadGeneric<T>() where T : class
	{
		string path = getPath(fileName + ".xml");
		if(!File.Exists(path))
		{
			return null;
		}

		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using(FileStream stream = new FileStream(path, FileMode.Open))
		{
			return serializer.Deserialize(stream) as T;
		}
	}

	/// <summary>
	/// Deletes this collection's file.
	/// </summary>
	public void Delete()
	{
		DeleteFile(fileName + ".xml");
	}

	/// <summary>
	/// Deletes a file of the persistent data folder, if it is there.
	/// </summary>
	public void DeleteFile(string fileNameWithExtension)
	{
		string path = getPath(fileNameWithExtension);
		if(File.Exists(path))
		{
			File.Delete(path);
		}
	}

	private string getPath(string fileNameWithExtension)
	{
		return Path.Combine(Application.persistentDataPath, fileNameWithExtension);
	}
}
