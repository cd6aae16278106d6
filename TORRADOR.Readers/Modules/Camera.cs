/*
 * Nests an enum for ambient removal methods inside the Camera class.
 */
namespace TORRADOR.Readers.Modules
{
	public class Camera
	{
		public enum AmbientRemovalMethod
		{
		}
	}
}
