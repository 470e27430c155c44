/*
 * Shows the level-complete panel. Start hides it at once, and the Init coroutine fades it in and
 * fills the sequence label. Init also chooses between the success and angelic marks and ducks the
 * music before playing the matching fanfare. Button clicks are passed to the Hud given to Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WinSlide : Slide, IColorizable
{
    public WinBorder winBorder;
    public Quad topLine;
    public BorderedQuad buttonBorder;
    public TextMesh sequence;
    public GameObject potential;
    public Quad success;
    public Quad angelic;
    public GameObject buttons;
    public bool isSequenceComplete;
    public Texture angelicTexture;
    public Texture angelicFinalTexture;
    public Texture successTexture;
    public Texture successFinalTexture;

    private Hud hud;

    public virtual void Start()
    {
        Splice.Colors.Register(this);
        // Fades to zero opacity over zero time, which hides the panel immediately until Init fades
        // it back in.
        Splice.FadePrimitives(gameObject, 0, 0);
        winBorder.StartCoroutine(winBorder.FadeBorder(0f, 0));
    }

    public virtual void ButtonClicked(HudButton button)
    {
        // Before Init has stored the Hud, clicks are dropped.
        if (hud) hud.SendMessage("ButtonClicked", button, SendMessageOptions.DontRequireReceiver);
    }
    
    public virtual IEnumerator Init(Level level, Simulation simulation, Hud hud)
    {
        Splice.FadePrimitives(gameObject, 1, 20);
        winBorder.StartCoroutine(winBorder.FadeBorder(1f, 20));
        // Each id is reduced to the range 1..7 for non-negative ids. A level sequenceId of 9 gives
        // 3 and a currentSequenceId of 0 gives 1, producing "sTR.301".
        sequence.text = string.Format("sTR.{0}0{1}", (level.sequenceId % 7 + 1), (simulation.currentSequenceId % 7 + 1));
        
        foreach (Transform child in potential.transform)
        {
            child.renderer.enabled = true;
        }

        potential.SetActiveRecursively(level.isAngelic);
        // Fewer splices than par plus perfectOverride counts as angelic. With par 4 and an
        // override of 1, 4 splices is angelic and 5 is success.
        bool solvedAngelic = simulation.spliceCount < (level.par + level.perfectOverride);
        success.renderer.enabled = !solvedAngelic;
        angelic.renderer.enabled = solvedAngelic;
        
        this.hud = hud;
        
        // A completed sequence ducks the music longer and deeper: 6s down to 30% volume, instead
        // of 2.5s down to 65%.
        float duckTime = !isSequenceComplete ? 2.5f : 6f;
        float duckAmount = !isSequenceComplete ? 0.65f : 0.3f;
        // The duck starts 0.375s in, and the fanfare plays at 1s, after the music has begun to
        // drop.
        yield return new WaitForSeconds(0.375f);
        Splice.Music.DuckBgm(duckTime, duckAmount);
        yield return new WaitForSeconds(0.625f);
        LevelCompleteSoundType type = default(LevelCompleteSoundType);
        if (isSequenceComplete) type = LevelCompleteSoundType.SEQUENCE;
        else type = (!solvedAngelic ? LevelCompleteSoundType.SUCCESS : LevelCompleteSoundType.ANGELIC);
        Splice.Music.PlayLevelComplete(type);
    }

    public virtual void OnPaletteChanged(Palette palette)
    {
        topLine.color = palette.uiPrimary;
        buttonBorder.color = palette.uiSecondary;
    }

    public virtual void OnDestroy()
    {
        Splice.Colors.Unregister(this);
    }
}
