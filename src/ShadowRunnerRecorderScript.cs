/*
 * While a GameController exists, each Update adds the player's position to a list, until
 * FinishRecording stops recording and either keeps that list or drops it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShadowRunnerRecorderScript : MonoBehaviour
{
    public static ShadowRunnerRecorderScript instance;
    // The run once kept; null when dropped.
    public List<Vector3> run;
    protected List<Vector3> _positions = new List<Vector3>();
    protected bool _recording = true;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (_recording && GameController.gameController)
        {
            _positions.Add(GameController.gameController.player.transform.position);
        }
    }

    public void FinishRecording(bool keep)
    {
        _recording = false;
        // Keeping hands out the recorded list itself, which no longer grows.
        run = keep ? _positions : null;
    }
}
