/*
 * Turns finger swipes into game events. At start, a swipe recognizer is registered with the shared
 * gesture script. When a swipe ends, its final direction is mapped to a touch-swipe event raised
 * through the event manager. Awake keeps the first instance alive across scene loads and destroys
 * any later copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DigitalRubyShared;

//Singleton : A class with only one instance
public class SwipeManager : MonoBehaviour {

    //Singleton instance
    public static SwipeManager Instance;

    void Start() {
        SwipeGestureRecognizer swipe = new SwipeGestureRecognizer();
        swipe.Updated += Swipe_Updated;
        swipe.DirectionThreshold = 0;
        swipe.MinimumSpeedUnits = 0.5f;
        swipe.MinimumDistanceUnits = 0.1f;
        // Relies on FingersScript.Instance already existing when Start runs; if it is null this
        // call throws.
        FingersScript.Instance.AddGesture(swipe);

    }

    private void Swipe_Updated(GestureRecognizer gesture, ICollection<GestureTouch> touches) {
        SwipeGestureRecognizer swipe = gesture as SwipeGestureRecognizer;

        // Detecting if gesture end
        if (swipe.State == GestureRecognizerState.Ended) {

            // Only the four cardinal end directions raise an event; any other end direction is
            // silently ignored.
            if (swipe.EndDirection == SwipeGestureRecognizerDirection.Left) {
                EventManager.Instance.TriggerEvent(
                    new GameEventType.TouchSwipe(SwipeDirection.LEFT));
            } else if (swipe.EndDirection == SwipeGestureRecognizerDirection.Right) {
                EventManager.Instance.TriggerEvent(
                    new GameEventType.TouchSwipe(SwipeDirection.RIGHT));
            } else if (swipe.EndDirection == SwipeGestureRecognizerDirection.Up) {
                EventManager.Instance.TriggerEvent(
                    new GameEventType.TouchSwipe(SwipeDirection.UP));
            } else if (swipe.EndDirection == SwipeGestureRecognizerDirection.Down) {
                EventManager.Instance.TriggerEvent(
                    new GameEventType.TouchSwipe(SwipeDirection.DOWN));
            }

        }
    }

    void Awake() {
        if (Instance == null) {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else {
            // Destroying the copy inside Awake means its Start never runs, so no second recognizer
            // is added.
            DestroyImmediate(gameObject);
        }
    }

    void Update() {

    }
}
