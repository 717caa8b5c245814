// Stand-in for the maker's GUILibraryInterfaces: a widget's bound property.
namespace GUILibraryInterfaces.Common
{
	public class PropertyModel
	{
		public enum OperationValue { Equal }

		public string AttributeName;
		public string AttributeType;
		public OperationValue Operation;
	}
}
