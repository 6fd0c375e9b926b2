/*
 * Selects or removes the user named on one list entry. The selected name becomes currentUser,
 * which the parent menus use to choose the record file.
 */
using UnityEngine;

public class ParentUserControl : MonoBehaviour {

    public UILabel lbUser;
    public GameObject self;
	// Use this for initialization
	void  Start () {
        
	}

    private void OnSelectUser()
    {
        ParentConfig cfg = new ParentConfig();
        cfg.UpdateXML("currentUser",lbUser.text,string.Empty);
       
        GameObject panelUser = GameObject.Find("PanelLogin/AnchorCenter/PanelUser");
        GameObject mubu = GameObject.Find("PanelNormal/SpriteMubu");
        if (panelUser != null)
        {
            panelUser.SetActiveRecursively(false);
        }
        if (mubu.activeInHierarchy)
        {
            mubu.SetActive(false);
        }

        print(lbUser.text);    
    }

    private void OnDeleteUser()
    {
        ParentConfig cfg = new ParentConfig();
        // Removes the config node named by the label, then destroys this list entry.
        cfg.DeleteNode(lbUser.text);
        Destroy(self);
    }
}
