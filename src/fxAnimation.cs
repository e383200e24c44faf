/*
 * Pops up a floating label at a given point: animar scales it, faces it toward another point,
 * raises it from half a unit below and hides it two seconds later.
 */
using UnityEngine;

public class fxAnimation : MonoBehaviour
{

    public tk2dTextMesh title;
    public tk2dTextMesh value;
    public tk2dSprite icon;
    public iTween.EaseType easetypo;
    private Transform tr;
    // Use this for initialization
    void Start()
    {
        if (value)
        {
            // Shows 30 coins times the global multiplier, e.g. 60 when multiplier_coins is 2.
            int valor = DeadHunter.multiplier_coins * 30;
            value.text = valor+"";
            value.Commit();
        }
        tr = transform;
        show(false);
    }

    public void animar(Vector3 pos, Vector3 posorientation, float newscale)
    {
        tr.localScale = new Vector3(newscale, newscale, newscale);
        tr.position = pos;
        tr.LookAt(posorientation);
        // In local test missions, only the title renderer is turned on.
        if (DeadHunter.MODE_TEST_LOCALMISSION)
        {
            title.renderer.enabled = true;
        }
        else
        {
            show(true);
        }

        iTween.MoveFrom(gameObject, iTween.Hash("y", transform.position.y - 0.5f, "time", 0.25f, "easetype", easetypo));
        Invoke("destroy", 2f);
    }

    void destroy()
    {
        show(false);
    }

    void show(bool action)
    {
        title.renderer.enabled = action;
        if (value) value.renderer.enabled = action;
        icon.renderer.enabled = action;

    }

    void Update()
    {



    }

}
