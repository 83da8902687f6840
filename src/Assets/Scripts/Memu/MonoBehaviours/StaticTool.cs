/*
 * Coroutine helpers that wait a number of seconds or frames, plus one shared WaitForEndOfFrame
 * instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class StaticTool
{
    public static WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
    /// <summary>
    /// Adds deltaTime each frame, or unscaledDeltaTime when ignoreTimeScale is set, so only the
    /// unscaled form advances while timeScale is 0. A totalTime of 0 or less ends without yielding.
    /// </summary>
    public static IEnumerator WaitForSeconds(this float totalTime , bool ignoreTimeScale = false){
        float time = 0f;
        while(time < totalTime){
            time += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            yield return null;
        }
    }
    public static IEnumerator WaitForFrame(int i){
        for(int count = 0 ; count < i ; count++){
            yield return null;
        }
    }
}
