/*
 * Declares three loading states: None is 0, Loading 1, Error 2.
 */
namespace NewsPanel
{
	public enum FeedLoadingStaus
	{
		None,
		Loading,
		Error
	}
}
