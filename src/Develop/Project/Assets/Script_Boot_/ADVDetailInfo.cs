//!	<summary>
//!	ADV距離情報構造体
//!	</summary>
public class ADVDetailInfo {
	//!	<summary>
	//!	ADV距離ID
	//!	</summary>
	public int mADVDetailID {
		get;
		set;
	}
	
	//!	<summary>
	//!	幅
	//!	</summary>
	public float mWidth {
		// Width and height are stored as given; nothing here checks their range.
		get;
		set;
	}
	
	//!	<summary>
	//!	高さ
	//!	</summary>
	public float mHeight {
		get;
		set;
	}
}
