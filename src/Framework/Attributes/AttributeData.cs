/*
 * Serializable pair of a Keyword name and an Attribute. It is built either empty or from a string
 * name and a base value.
 */
namespace Framework.Attributes
{
	using UnityEngine;

	using TelraNor.Attributes;
	using TelraNor.Inspector;

	[System.Serializable]
	public class AttributeData
	{
		[SerializeField] private Keyword _name;
		[SerializeField] private Attribute _attribute;
		
		public string Name
		{
			get{ return _name;}
		}
		public Attribute Attribute
		{
			get{ return _attribute;}
		}
		
		public AttributeData()
		{
			
		}
		public AttributeData(string name, float baseValue)
		{
			// Uses Keyword's explicit conversion from string; the Name getter converts back
			// implicitly.
			_name = (Keyword)name;
			_attribute = new Attribute();
			_attribute.BaseValue = baseValue;
		}
	}
}
