/*
 * Forces this object back to its parent's first child slot at start and in every Update,
 * LateUpdate and FixedUpdate. Other code reads a hand's track as GetChild(0).
 */
using UnityEngine;

//This script, when attached to a track, will prevent a weird sorting bug that happens sometimes.

public class TrackErrorPrevention : MonoBehaviour
{
    void Start()
    {
        transform.SetAsFirstSibling();
    }

    // Update is called once per frame
    void Update()
    {
        transform.SetAsFirstSibling();
    }

    private void LateUpdate()
    {
        transform.SetAsFirstSibling();
    }

    private void FixedUpdate()
    {
        transform.SetAsFirstSibling();
    }
}
