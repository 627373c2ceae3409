/*
 * Top bar that also shows four Christmas resource counts; the override runs the base gold and cash
 * update first, then fills the snow, tree, gingerbread and hat labels.
 */
using UnityEngine;

public class ChrisTopBarViewController : TopBarLogic
{
	public UILabel snowLabel;
	public UILabel treeLabel;
	public UILabel gingerbreadLabel;
	public UILabel hatLabel;

	public override void updateUserInfo()
	{
		base.updateUserInfo();
		ChrisResource c = GameSetting.GetInstance().playerConfiguration.chrisResource;
		snowLabel.text = c.snow.ToString();
		treeLabel.text = c.tree.ToString();
		gingerbreadLabel.text = c.gingerbread.ToString();
		hatLabel.text = c.hat.ToString();
	}
}
