/*
 * Extends the SteamVR laser pointer so that UI elements react to the laser by tag. Elements tagged
 * ButtonUI or ButtonUI_hover turn white on hover and grey on exit, and Main_UI turns white then
 * black.
 */
using UnityEngine;
using Valve.VR.Extras;

public class lasers : SteamVR_LaserPointer
{
    public override void OnPointerIn(PointerEventArgs e)
    {
        // The base call comes first so the pointer's own events still fire.
        base.OnPointerIn(e);
        
        if (e.target.CompareTag("ButtonUI"))
        {
            e.target.GetComponent<UnityEngine.UI.Image>().color = Color.white;
        }

        if (e.target.CompareTag("ButtonUI_hover"))
        {
            e.target.GetComponent<UnityEngine.UI.Image>().color = Color.white;
            // For this tag the hover itself acts, with no click, and the target must have a
            // DeleteOnHover component.
            e.target.GetComponent<DeleteOnHover>().OnPointerEnter();
        }

        if (e.target.CompareTag("Main_UI"))
        {
            e.target.GetComponent<UnityEngine.UI.Image>().color = Color.white;
        }

    }

    public override void OnPointerClick(PointerEventArgs e)
    {
        base.OnPointerClick(e);

        // A click invokes the Button's onClick for ButtonUI and Main_UI targets only;
        // ButtonUI_hover ignores clicks.
        if (e.target.CompareTag("ButtonUI"))
        {
            e.target.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        }
    
    
        if (e.target.CompareTag("Main_UI"))
        {
            e.target.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();  
        }


    }

    public override void OnPointerOut(PointerEventArgs e)
    {
        base.OnPointerOut(e);
        if (e.target.CompareTag("ButtonUI"))
        {
            e.target.GetComponent<UnityEngine.UI.Image>().color = Color.grey;
        }

        if (e.target.CompareTag("ButtonUI_hover"))
        {
            e.target.GetComponent<UnityEngine.UI.Image>().color = Color.grey;
        }

        if (e.target.CompareTag("Main_UI"))
        {
            e.target.GetComponent<UnityEngine.UI.Image>().color = Color.black;
        }

    }
}
