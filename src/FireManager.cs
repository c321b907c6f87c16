/*
 * Keeps four fire particle systems with saved start speeds; Reset writes each saved speed back,
 * restoring the original fire strength.
 */
using UnityEngine;

public class FireManager : MonoBehaviour {
    [Header("Power")]
    public float powerAdditive;

    [Header("Fire")]
    public ParticleSystem alpha;

    public ParticleSystem glow;
    public ParticleSystem add;
    public ParticleSystem sparks;
    [Header("Original Values")]
    public float alphaValue;

    public float glowValue;
    public float addValue;
    public float sparksValue;

    /// <summary>
    /// All four systems must be assigned before calling.
    /// </summary>
    public void Reset() {
        //Function to Reset the fire strength
        alpha.startSpeed = alphaValue;
        add.startSpeed = addValue;
        sparks.startSpeed = sparksValue;
        glow.startSpeed = glowValue;
    }
}
