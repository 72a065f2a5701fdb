/*
 * Groups the saved progress of every pack of one pack type.
 */
using UnityEngine;
using System.Xml.Serialization; 
using JsonFx.Json;

[XmlRoot("PackageTypeData")]
public class PackTypeData {

	public PackType type;
	public PackageData[] packages;

	public PackTypeData()
	{
	}

	public PackTypeData(PackType _type, PackageData[] _packages)
	{
		type = _type;
		packages = _packages;
	}

	static PackTypeData LoadFromJson(string text)
	{
		return JsonReader.Deserialize<PackTypeData>(text);
	}
		
	/// <summary>
	/// Builds one PackageData per pack that PackageManager reports, so index i holds pack i+1.
	/// PackageManager's pack lists must already be filled, or the array is empty.
	/// </summary>
	public static PackTypeData Load(PackType packType)
	{
		int packs = PackageManager.Instance.GetPackCount (packType);
		PackageData[] packageDatas = new PackageData[packs];

		for (int i = 0; i < packs; i++) {
			packageDatas [i] = PackageData.Load (packType, i+1);
		}

		return new PackTypeData (packType, packageDatas);

	}
}
