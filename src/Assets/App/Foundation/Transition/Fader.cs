/*
 * Runs two equal-length timed phases back to back on coroutines, calling hooks at the start,
 * between the phases and at the end.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MelvoVel.Foundation
{
  public class Fader : MonoBehaviour
  {
    private Fader self;

    private void Awake()
    {
      if (self == null)
        self = this;
    }

    public void FadeIn(float time, Action startAction, Action middleAction, Action endAction)
    {
      StartCoroutine(FadeEnumerator(time, startAction, () =>
      {
        StartCoroutine(FadeEnumerator(time, () =>
        {
          if (middleAction != null)
            middleAction();
        }, () =>
        {
          if (endAction != null)
            endAction();
        }));
      }));
    }

    /// <summary>
    /// The counter advances by frame time divided by duration, so a time of 0.5 finishes after
    /// about half a second, and a time of zero finishes after one frame.
    /// </summary>
    private IEnumerator FadeEnumerator(float time, Action startAction, Action endAction)
    {
      if (startAction != null)
        startAction();

      float counter = 0;
      while (counter < 1)
      {
        yield return null;
        counter += Time.deltaTime / time;
      }

      if (endAction != null)
        endAction();
    }
  }
}
