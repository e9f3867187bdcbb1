/// <summary>
/// Wallpaper that forwards taps to its GameObjectInfo's tap action and ignores long taps, flicks,
/// drag-and-drop and waiting.
/// </summary>
public class CSWallpaper : CSAbstractInterface {

    protected override void SubTapAction()
    {
		mGameObjectInfo.mTapAction(gameObject);
    }

    protected override void SubLongTapAction()
    {
    }

    protected override void SubFlickAction()
    {
    }

    protected override void SubDragAndDropAction()
    {
    }

    protected override void SubWaiting()
    {
    }

}
