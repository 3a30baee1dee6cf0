/*
 * Picks one DetailBase out of detailTypes by type, gives it the data, and forwards colour, save
 * and lookup calls to it; Remove hands the current type back to the owning Room. SetData needs
 * detailData.type to match some entry, because the data is written onto currentDetail right after
 * selection.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Detail : MonoBehaviour {

	public DetailBase[] detailTypes;
	private DetailBase currentDetail;

	private Room parent;

	public void SetData( DetailData detailData, Room parent ){
		this.parent = parent;
		SetDetailType(detailData.type);
		currentDetail.data = detailData;
	}

	/// <summary>
	/// Keeps and shows the matching entry and destroys or hides all others; type None hides or
	/// destroys every entry and leaves currentDetail unchanged.
	/// </summary>
	public void SetDetailType( DetailData.Type type ){
		for (int i=0; i<detailTypes.Length; i++){
			DetailBase det = detailTypes[i];
			if( det.Type == type && type != DetailData.Type.None ){
				currentDetail = det;
				det.Show();
			}else{
				// Outside edit mode with deleteObsoleteRoomParts on, unmatched entries are
				// destroyed rather than hidden, so a later type change cannot show them again.
				if (Defines.deleteObsoleteRoomParts && !Defines.editMode)
					Destroy(det.gameObject);
				else
					det.Hide();
			}
		}
	}

	public DetailData.Type Type{
		get{
			if( currentDetail == null )
				return DetailData.Type.None;
			return currentDetail.Type;
		}
		set{
			SetDetailType(value);
		}
	}

	public void SaveDetailChanges(){
		currentDetail.SaveDetailChanges();
	}

	public DetailBase GetDetail(){
		return currentDetail;
	}

	public void Remove(){
		parent.RemoveDetail(Type);
	}

	public void Destroy(){
		Destroy(this.gameObject);
	}

	public Color color{
		get{
			return currentDetail.color;
		}
		set{
			currentDetail.color = value;
		}
	}
}
