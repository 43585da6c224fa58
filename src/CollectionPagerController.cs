/// <summary>
/// An empty subclass that uses PagerController behaviour unchanged for the collection list.
/// </summary>
public class CollectionPagerController : PagerController {
}
