// Stand-in for the maker's DD.FM.Architecture: what a safety popup shows.
namespace DD.FM.Architecture.SafetyParams
{
	public class SafetyParameter
	{
		public string Message;
	}
}
