/*
 * Loads the current level's car data from a per-level array at start.
 */
using UnityEngine;

public class CarControllerManager : MonoBehaviour
{
	[Header("Data According to Levels")]
	public LevelData[] LevelData;
	CarData CarData;
	[SerializeField]
	[Header("Dummy Level")]
	public int CurrentLevel = 1;

	// Use this for initialization
	void Start()
	{
		InitializeData(CurrentLevel);
	}

	void InitializeData(int level)
	{
		// Levels count from 1: level 1 reads element 0.
		CarData = LevelData[level - 1].CarData;
	}
}
