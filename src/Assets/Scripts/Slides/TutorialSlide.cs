/*
 * Holds a level's tutorial: Init places a copy of the level's tutorial prefab under this slide and
 * gives the level to the button. Its lines and border take their colours from the shared palette
 * for as long as the slide exists.
 */
using UnityEngine;

[System.Serializable]
public class TutorialSlide : Slide, IColorizable
{
    public GameObject tutorialPrefab;
    public TutorialHudButton button;
    public Quad[] lines;
    public BorderedQuad borderedQuad;

    public virtual void Init( Level level)
    {
        button.level = level;
        tutorialPrefab = level.tutorial;
        if (tutorialPrefab)
        {
            // Nothing is created when the level has no tutorial prefab.
            GameObject tutorial = ((GameObject) Instantiate(tutorialPrefab, transform.position, transform.rotation));
            tutorial.transform.parent = transform;
            // Parenting alone keeps the world rotation, so the prefab's own rotation is applied
            // here as a local rotation.
            tutorial.transform.localRotation = tutorialPrefab.transform.rotation;
        }
    }

    public virtual void Start()
    {
        Splice.Colors.Register(this);
    }

    public virtual void OnPaletteChanged(Palette palette)
    {
        foreach (Quad l in lines)
        {
            l.color = palette.uiPrimary;
        }
        borderedQuad.color = palette.uiSecondary;
    }

    public virtual void OnDestroy()
    {
        Splice.Colors.Unregister(this);
    }
}
