/*
 * Internal states marking array, object, property or value contexts for the JSON code.
 */
namespace LitJson
{
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
