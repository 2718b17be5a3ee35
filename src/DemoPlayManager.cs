/*
 * Singleton that switches between the None and Demo states. Play only moves None to Demo and Stop
 * only moves Demo to None, so a repeated call does nothing.
 */
using UnityEngine;

public class DemoPlayManager : Singleton<DemoPlayManager> {

    public State currentState;

    protected DemoPlayManager() { }
    void Start() {
        currentState = State.None;
    }

    public void Play() {
        if(currentState == State.None) {
            currentState = State.Demo;
        }
    }

    public void Stop() {
        if(currentState == State.Demo) {
            currentState = State.None;
        }
    }

    public enum State {
        None,
        Demo
    }
}
