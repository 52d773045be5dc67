/*
 * Generic key/value pair that XML serialization writes as Key and Value elements.
 */
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class Item<TKey, TValue> {
	[XmlElement("Key")]
	public TKey Key;

	[XmlElement("Value")]

	public TValue Value;
}
