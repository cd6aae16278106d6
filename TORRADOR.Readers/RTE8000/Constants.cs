/*
 * Holds one shared constant: the maximum codeline length, set to 200.
 */
namespace RTE8000
{
	internal sealed class Constants
	{
		public const int MAX_CODELINE_LENGTH = 200;
	}
}
