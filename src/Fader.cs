/*
 * Fader is a lazily created object that survives scene loads and runs queued steps one at a time.
 * FadeIn moves Alpha to 1, FadeOut moves it to 0, and LoadLevel loads a scene. Each call queues a
 * coroutine and returns the Fader, so calls chain, as in
 * FadeIn(0.5f).LoadLevel("Lobby").FadeOut(0.5f).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Fader : MonoBehaviour
{
    private static Fader instance;

    public static Fader Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("Fader").AddComponent<Fader>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public float Alpha;

    private Queue<IEnumerator> steps = new Queue<IEnumerator>();
    private bool running;

    public Fader FadeIn(float duration)
    {
        return AddStep(Fade(1f, duration));
    }

    public Fader LoadLevel(string scene)
    {
        return AddStep(Load(scene));
    }

    public Fader FadeOut(float duration)
    {
        return AddStep(Fade(0f, duration));
    }

    Fader AddStep(IEnumerator step)
    {
        steps.Enqueue(step);
        // Only one runner ever exists; steps added while it runs join its queue.
        if (!running)
        {
            running = true;
            StartCoroutine(RunSteps());
        }
        return this;
    }

    IEnumerator RunSteps()
    {
        while (steps.Count > 0)
        {
            // Yielding the step's IEnumerator makes the runner wait until that step completes
            // before dequeuing the next.
            yield return steps.Dequeue();
        }
        running = false;
    }

    IEnumerator Fade(float target, float duration)
    {
        float start = Alpha;
        float time = 0f;
        // A duration of 0 skips the loop and sets Alpha to the target at once.
        while (time < duration)
        {
            time += Time.deltaTime;
            // Starting at 0 with a duration of 0.5, a time of 0.25 gives an Alpha of 0.5.
            Alpha = Mathf.Lerp(start, target, time / duration);
            yield return null;
        }
        Alpha = target;
    }

    IEnumerator Load(string scene)
    {
        SceneManager.LoadScene(scene);
        yield return null;
    }
}
