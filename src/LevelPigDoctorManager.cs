/*
 * Holds the pig doctor level's phases as transforms set in the inspector.
 */
using UnityEngine;

public class LevelPigDoctorManager : MonoBehaviour
{
    [Header("Level configuration")]
    public Transform[] gamePhases;
}
