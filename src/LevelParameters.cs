using System;
using UnityEngine;

/// <summary>
/// The levels of the map, read from Resources/LevelData; levels[N] is level N, entry 0 is unused.
/// </summary>
public class LevelParameters : Singleton<LevelParameters>
{
    [Serializable]
    public class Level
    {
        public int RequiredStars;
        public bool IsBonusLevel;
        public bool IsBossLevel;
        // Seconds to finish the level for one, two and three stars. On a bonus level: the play time,
        // then the scores for two and three stars.
        public int LowTime;
        public int MediumTime;
        public int HardTime;
    }

    public Level[] levels;

    private void Awake()
    {
        // One line a level: required stars, bonus (0/1), boss (0/1), low, medium and hard time.
        string[] lines = Resources.Load<TextAsset>("LevelData").text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        string[] rows = Array.FindAll(lines, line => !line.StartsWith("#"));
        levels = new Level[rows.Length + 1];
        levels[0] = new Level();
        for (int i = 0; i < rows.Length; i++)
        {
            int[] values = Array.ConvertAll(rows[i].Split(' ', StringSplitOptions.RemoveEmptyEntries), int.Parse);
            levels[i + 1] = new Level
            {
                RequiredStars = values[0],
                IsBonusLevel = values[1] == 1,
                IsBossLevel = values[2] == 1,
                LowTime = values[3],
                MediumTime = values[4],
                HardTime = values[5]
            };
        }
    }
}
