/*
 * Holds the good and curious sound sources, which the room gives it.
 */
using UnityEngine;

public class EffectsManager : SingletonComponent<EffectsManager>
{
    public AudioSource goodSound, CuriousSound;
}
