/*
 * Printer prop reactions: each warning trigger plays the sound and, for the first six warnings,
 * hides one more child piece and restarts the warning clip. After that, only the sound plays. A
 * react restarts the react clip from its start.
 */
using static Helper;
using System.Collections.Generic;
using UnityEngine;

public class Printer : NPCReactHandler
{
    private int index;
    private List<Transform> PrinterPieces = new List<Transform>();
    /// <summary>
    /// Indices into the children in transform order, so at least nine children are needed for index
    /// 8.
    /// </summary>
    private int[] Order = {3,4,8,2,7,5};

    internal override void Start()
    {
        base.Start();
        foreach (Transform child in gameObject.transform)
        {
            PrinterPieces.Add(child);
        }
    }

    internal override void DoReactAction()
    {
        ParentAnimator.StopPlayback();
        ParentAnimator.Play(ReactClip.name, -1, 0f);
    }

    internal override void DisplayWarningTrigger()
    {
        //Disable them onwards
        ParentAudioSource.Play();
        if (index < Order.Length)
        {
            PrinterPieces[Order[index]].gameObject.SetActive(false);
            ParentAnimator.StopPlayback();
            ParentAnimator.Play(WarningClip.name, -1, 0f);
            index += 1;
        }
    }

    public void DestroyThePrinter()
    {
        Destroy(gameObject);
    }
}
