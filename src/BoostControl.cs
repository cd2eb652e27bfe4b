/*
 * Keeps the two one-game boost flags, reachable through the static instance set in Awake; each
 * setter takes whether its boost is used up, so passing false turns it on.
 */
using UnityEngine;

public class BoostControl : MonoBehaviour
{
    public static BoostControl instance;

    // Double mass and double experience for one game.
    [HideInInspector] public bool doubleMass;
    [HideInInspector] public bool doubleExperience;

    void Awake()
    {
        instance = this;
    }

    public void SetMassOneShot(bool usedUp)
    {
        doubleMass = !usedUp;
    }

    public void SetXpOneShot(bool usedUp)
    {
        doubleExperience = !usedUp;
    }
}
