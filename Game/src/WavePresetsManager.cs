/*
 * Loads wave presets from two CSV configs and hands them out in a way that avoids repeats. Awake
 * parses the main table into lists of available presets keyed by type-difficulty, with a parallel
 * used list per key. The tutorial table is parsed lazily on the first tutorial lookup. GetPreset
 * picks a random level-matching preset from the available list and moves it to the used list. It
 * refills from used presets when the available ones run out or none fit the hero level.
 */
using ReadWriteCsv;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class WavePresetsManager : SingletonMonoBehaviour<WavePresetsManager>
{
    private readonly Dictionary<string, List<WavePreset>> presets = new Dictionary<string, List<WavePreset>>();

    private readonly Dictionary<string, WavePreset> tutorialPresets = new Dictionary<string, WavePreset>();

    /// <summary>
    /// Presets already handed out, per type-difficulty key; they move back to presets when a refill
    /// is needed.
    /// </summary>
    private readonly Dictionary<string, List<WavePreset>> usedPresets = new Dictionary<string, List<WavePreset>>();

    protected override void Awake()
    {
        base.Awake();

        Init();
    }

    private void Init()
    {
        using (var strm = new MemoryStream(PreloadCSVConfigsManager.LoadCsvFile("waves_presets")))
        {
            using (CsvFileReader reader = new CsvFileReader(strm))
            {
                CsvRow row = new CsvRow();
                reader.ReadRow(row);
                Dictionary<string, List<string[]>> difficultyPreferences = new Dictionary<string, List<string[]>>();

                // Header columns from index 3 on name the difficulties, and each gets its own list
                // of enemy rows. A duplicate difficulty name makes Add throw.
                for (int i = 3; i < row.Count; i++)
                {
                    difficultyPreferences.Add(row[i], new List<string[]>());
                }

                while (reader.ReadRow(row))
                {
                    // A row with a name in column 0 closes a preset: the enemy rows collected
                    // since the previous named row become that preset's enemies, in every
                    // difficulty that has any. Enemy rows after the last named row are never used.
                    if (!row[0].IsNullOrEmpty())
                    {
                        int index = 0;
                        // index pairs the n-th enumerated difficulty key with column n+3, which
                        // holds that difficulty's delay in a named row and its spawn interval in
                        // an enemy row.
                        foreach (string dificulty in difficultyPreferences.Keys)
                        {
                            List<string[]> preferences = difficultyPreferences[dificulty];
                            if (preferences.Count > 0)
                            {
                                WavePreset wave = new WavePreset(row[0], row[1], row[2], row[index + 3].ConvertToFloat(), dificulty, preferences);
                                if (presets.ContainsKey(wave.TypeAndDifficulty))
                                {
                                    presets[wave.TypeAndDifficulty].Add(wave);
                                }
                                else
                                {
                                    presets.Add(wave.TypeAndDifficulty, new List<WavePreset>(new WavePreset[] { wave }));
                                }

                                if (!usedPresets.ContainsKey(wave.TypeAndDifficulty))
                                {
                                    usedPresets.Add(wave.TypeAndDifficulty, new List<WavePreset>());
                                }
                            }

                            index++;
                        }

                        List<string> keys = new List<string>(difficultyPreferences.Keys);
                        foreach (string key in keys)
                        {
                            // Fresh lists are assigned instead of clearing, because each
                            // WavePreset just created keeps a reference to the previous list.
                            difficultyPreferences[key] = new List<string[]>();
                        }

                        continue;
                    }

                    int index1 = 0;
                    foreach (string key in difficultyPreferences.Keys)
                    {
                        string[] prefer = new string[3];
                        prefer[0] = row[1];
                        prefer[1] = row[2];
                        prefer[2] = row[index1 + 3];
                        // "-" in a difficulty column leaves that enemy out of that difficulty.
                        if (!prefer[2].Equals("-"))
                        {
                            difficultyPreferences[key].Add(prefer);
                        }

                        index1++;
                    }
                }
            }
        }
    }

    private void InitTutorialPresets()
    {
        using (var strm = new MemoryStream(PreloadCSVConfigsManager.LoadCsvFile("tutorial_waves_presets")))
        {
            using (CsvFileReader reader = new CsvFileReader(strm))
            {
                CsvRow row = new CsvRow();
                reader.ReadRow(row);
                List<string[]> preferences = new List<string[]>();

                while (reader.ReadRow(row))
                {
                    // Tutorial rows follow the same order: enemy rows first, then the named row
                    // that claims them. Columns 1 to 3 hold type, levels and delay, and the
                    // difficulty is always "e". A repeated name keeps its first preset.
                    if (!row[0].IsNullOrEmpty())
                    {
                        if (preferences.Count > 0)
                        {
                            if (!tutorialPresets.ContainsKey(row[0]))
                            {
                                tutorialPresets.Add(row[0], new WavePreset(row[0], row[1], row[2], row[3].ConvertToFloat(), "e", preferences));
                            }
                        }

                        // A new list is needed here because the preset just created holds the old
                        // one.
                        preferences = new List<string[]>();
                    }
                    else
                    {
                        string[] prefer = new string[3];
                        prefer[0] = row[1];
                        prefer[1] = row[2];
                        prefer[2] = row[3];
                        preferences.Add(prefer);
                    }
                }
            }
        }
    }

    public WavePreset GetTutorialPreset(string presetName)
    {
        // Tutorial presets load while the dictionary is empty, so a table that yields none is
        // reread on every call.
        if (tutorialPresets.Count == 0)
        {
            InitTutorialPresets();
        }

        return tutorialPresets.ContainsKey(presetName) ? tutorialPresets[presetName] : null;
    }

    public WavePreset GetPreset(string typeAndDifficulty, int heroLevel)
    {
        // An unknown key throws KeyNotFoundException. With nothing available, all used presets
        // return to the pool; if there are none either, the result is null.
        if (presets[typeAndDifficulty].Count == 0)
        {
            if (usedPresets[typeAndDifficulty].Count > 0)
            {
                presets[typeAndDifficulty].AddRange(usedPresets[typeAndDifficulty]);
                usedPresets[typeAndDifficulty].Clear();
            }
            else
            {
                return null;
            }
        }

        List<WavePreset> temp = new List<WavePreset>(presets[typeAndDifficulty]);
        // Only presets whose level range contains heroLevel stay. If none of the available ones
        // fit, the matching used presets move back into the pool. For example, if A(1-5) is used
        // and B(6-9) is available, level 3 revives A.
        temp.RemoveAll(p => !p.IsSupportLevel(heroLevel));
        if (temp.Count == 0)
        {
            temp = new List<WavePreset>(usedPresets[typeAndDifficulty]);
            temp.RemoveAll(p => !p.IsSupportLevel(heroLevel));
            presets[typeAndDifficulty].AddRange(temp);
            foreach (WavePreset p in temp)
            {
                usedPresets[typeAndDifficulty].Remove(p);
            }
        }

        // Random.Range with integers excludes the upper bound, so any index in the list can be
        // picked; the chosen preset then moves to the used list.
        WavePreset preset = temp.Count > 0 ? temp[Random.Range(0, temp.Count)] : null;

        if (preset != null)
        {
            presets[typeAndDifficulty].Remove(preset);
            usedPresets[typeAndDifficulty].Add(preset);
        }

        return preset;
    }
}
