/// <summary>
/// Button that forwards taps, long taps, flicks and waiting to the matching GameObjectInfo actions,
/// passing its own GameObject; drag-and-drop does nothing.
/// </summary>
public class CSButton : CSAbstractInterface {

    protected override void SubTapAction()
    {
		mGameObjectInfo.mTapAction(gameObject);
    }

    protected override void SubLongTapAction()
    {
		mGameObjectInfo.mLongTapAction(gameObject);
    }

    protected override void SubFlickAction()
    {
		mGameObjectInfo.mFlickAction(gameObject);
    }

    protected override void SubDragAndDropAction()
    {
    }

    protected override void SubWaiting()
    {
		mGameObjectInfo.mWaitingAction(gameObject);
    }

}
