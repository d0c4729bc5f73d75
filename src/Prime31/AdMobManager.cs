/*
 * Declares AdMobManager, a subclass of AbstractManager that adds no members of its own.
 */
namespace Prime31
{
	public class AdMobManager : AbstractManager
	{
	}
}
