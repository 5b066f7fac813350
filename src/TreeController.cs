/*
 * Tracks which segments of a growable tree have grown and saves them along with the state of the
 * upgrade boxes tied to the tree. Segments grow in one of two ways. onNewGrowCommandRecieved plays
 * a rate-limited sound and starts the segment's own animation. instaGrowSegments switches a
 * segment on at once and is used at the end of load. save writes one JSON file per tree number in
 * which every box list is parallel: index 0 holds plantTreeBox and index i+1 holds segment i's
 * box. load reads the same layout back.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TreeController : SaveableObject
{

    [SerializeField] TreeSegmentActivationComponent[] TreeSegments;
    /// <summary>
    /// Holds indexes into TreeSegments. Only growSegments checks for an existing entry; the other
    /// grow paths append directly.
    /// </summary>
    public List<int> GrownSegments = new List<int>();
    public bool GrowingInProgress;

    public upgradeBox plantTreeBox;

    bool audioCooldown = false;

    public int treeNumber;

    private void Awake()
    {
        // Every segment starts hidden but those grown already: Saveloader's load runs before this
        // Awake. Others are shown by growSegments.
        for (int i = 0; i < TreeSegments.Length; i++)
        {
            TreeSegmentActivationComponent current = TreeSegments[i];
            // Each segment learns its own index here.
            current.indexInTreeController = i;
            current.gameObject.SetActive(GrownSegments.Contains(i));
        }
    }

    public void growSegments(int[] newSegments)
    {
        foreach (int i in newSegments)
        {
            // For example, with GrownSegments {0,1} and newSegments [1,2], only segment 2 is
            // animated.
            if (!GrownSegments.Contains(i)) onNewGrowCommandRecieved(i);
        }
    }

    public void instaGrowSegments(int[] newSegments)
    {
        foreach (int i in newSegments)
        {
            // An out-of-range index throws before Add, so it is logged and left unrecorded.
            try { TreeSegments[i].gameObject.SetActive(true); GrownSegments.Add(i); }
            catch(System.Exception e) { Debug.Log(e); }
            
        }
    }

    void DEBUG_growTree()
    {
        onNewGrowCommandRecieved(0);
        onNewGrowCommandRecieved(1);
        onNewGrowCommandRecieved(2);
    }

    public void onNewGrowCommandRecieved(int segmentToGrow)
    {
        // An index past the end does nothing, which covers a segment auto-triggering beyond the
        // last one.
        if (segmentToGrow >= TreeSegments.Length) return;

        // The sound plays at most once per 0.3 s, so three segments grown in the same frame, as in
        // DEBUG_growTree, produce a single sound.
        if (!audioCooldown)
        {

            Singleton<Audio>.Instance.PlayAudio(Audio.AUDIO_ID.treeGrowing, 1f, 0.05f);
            audioCooldown = true;
            Invoke("EndAudioCooldown", 0.3f);
        }
        // The index is recorded before the animation starts, so a save taken mid-animation already
        // counts the segment as grown.
        GrownSegments.Add(segmentToGrow);
        TreeSegments[segmentToGrow].gameObject.SetActive(true);
        TreeSegments[segmentToGrow].growTreePart();
    }

    void EndAudioCooldown()
    {
        audioCooldown = false;
    }

    public override void save(string folder)
    {
        List<double> boxBaseCosts = new List<double>();
        List<int> boxTimesUsed = new List<int>();
        List<bool> boxActive = new List<bool>();
        List<int> boxCaps = new List<int>();
        List<int> boxBaseCaps = new List<int>();
        List<double> boxBaseCapMults = new List<double>();

        boxBaseCosts.Add(plantTreeBox.baseUpgradeCost);
        boxTimesUsed.Add(plantTreeBox.TimesUsed);
        boxActive.Add(plantTreeBox.isActive);
        boxCaps.Add(plantTreeBox.Cap);
        boxBaseCaps.Add(plantTreeBox.baseCap);
        boxBaseCapMults.Add(plantTreeBox.baseCapMult);

        foreach(TreeSegmentActivationComponent segment in TreeSegments)
        {
            // The segment is activated while its box is read, then restored to its earlier active
            // state.
            bool wasActive = segment.isActiveAndEnabled;
            segment.gameObject.SetActive(true);
            if (segment.box != null)
            {
                upgradeBox u = segment.box.GetComponent<upgradeBox>();
                boxBaseCosts.Add(u.baseUpgradeCost);
                boxTimesUsed.Add(u.TimesUsed);
                boxActive.Add(u.isActive);
                boxCaps.Add(u.Cap);
                boxBaseCaps.Add(u.baseCap);
                boxBaseCapMults.Add(u.baseCapMult);
            }
            else
            {
                // Placeholders keep the list indexes aligned for segments without a box.
                boxBaseCosts.Add(-1);
                boxTimesUsed.Add(-1);
                boxActive.Add(false);
                boxCaps.Add(-1);
                boxBaseCaps.Add(-1);
                boxBaseCapMults.Add(-1);
            }
            segment.gameObject.SetActive(wasActive);
        }

        string s = JsonUtility.ToJson(new SaveObject (GrownSegments.ToArray(), boxBaseCosts, boxTimesUsed, boxActive, boxCaps, boxBaseCaps, boxBaseCapMults));

        // Written to a temp file first; the old file is then moved to backup and the temp file
        // renamed, which avoids overwriting the live file in place.
        File.WriteAllText(Application.persistentDataPath + folder + "/treeDataTemp"+treeNumber+".txt", s);

        // File.Delete does nothing if no earlier backup file exists.
        File.Delete(Application.persistentDataPath + folder + "backup/treeData"+treeNumber+".txt");

        if (File.Exists(Application.persistentDataPath + folder + "/treeData"+treeNumber+".txt")) File.Move(Application.persistentDataPath + folder + "/treeData"+treeNumber+".txt", Application.persistentDataPath + folder + "backup/treeData"+treeNumber+".txt");

        // File.Move cannot overwrite an existing file, which is why the previous save was moved
        // away first.
        File.Move(Application.persistentDataPath + folder + "/treeDataTemp"+treeNumber+".txt", Application.persistentDataPath + folder + "/treeData" + treeNumber + ".txt");


    }

    public override void load(string folder)
    {
        SaveObject saveObject = JsonUtility.FromJson<SaveObject>(
            File.ReadAllText(Application.persistentDataPath + folder + "/treeData" + treeNumber + ".txt"));

        // Index 0 of each list belongs to plantTreeBox.
        plantTreeBox.baseUpgradeCost = saveObject._boxBaseCosts[0];
        plantTreeBox.TimesUsed = saveObject._boxTimesUsed[0];
        plantTreeBox.isActive = saveObject._boxActive[0];
        plantTreeBox.Cap = saveObject._boxCaps[0];
        plantTreeBox.baseCap = saveObject._boxBaseCaps[0];


        // The loop runs 1 through Length so that list index i matches segment i-1, after the
        // plantTreeBox entry.
        for (int i=1; i<=TreeSegments.Length; i++)
        {
            try
            {
                Debug.Log("Loading tree box");
                TreeSegmentActivationComponent segment = TreeSegments[i - 1];
                // Activated so its box can be read and written, then hidden again;
                // instaGrowSegments re-shows the grown segments afterwards.
                segment.gameObject.SetActive(true);
                upgradeBox u = segment.box.GetComponent<upgradeBox>();
                u.baseUpgradeCost = saveObject._boxBaseCosts[i];
                u.TimesUsed = saveObject._boxTimesUsed[i];
                u.init = false;
                // Each load adds to these global counters for every used double-jump or
                // dash box.
                if (u.upgrade == localUpgrades.localUpgradeSet.Movement && u.TimesUsed > 0)
                {
                    
                    if (u.movementUpgrade == upgradeBox.movementUpgrades.doubleJump)
                    {
                        Singleton<globalStats>.Instance.DjBoxesTriggered++; Debug.Log("Djs: " + Singleton<globalStats>.Instance.DjBoxesTriggered);
                    }
                    else if (u.movementUpgrade == upgradeBox.movementUpgrades.dash)
                    {
                        Singleton<globalStats>.Instance.DashBoxesTriggered++; Debug.Log("dashes: " + Singleton<globalStats>.Instance.DashBoxesTriggered);
                    }
                }
                // When the box's current Cap is -1, baseCap becomes -1 and baseCapMult comes from
                // integer division of the saved cap. For example, a saved cap of 4 gives -4.
                if (u.Cap != -1)
                {
                    u.baseCapMult = saveObject._boxBaseCapMults[i];
                }
                else
                {
                    u.baseCap = u.Cap;
                    u.baseCapMult = saveObject._boxCaps[i] / u.baseCap;
                }
                segment.gameObject.SetActive(false);
            }
            catch
            {
                // Reached when the save has fewer entries than the tree has segments, or when a
                // segment has no box; that segment is hidden and loading moves on.
                Debug.Log("Tree was " + i + " larger than save file! this might be fine");
                TreeSegments[i - 1].gameObject.SetActive(false);
                continue;
            }
        }

        // Every segment was hidden by the loop above, so the saved grown segments are switched
        // back on here.
        instaGrowSegments(saveObject._grownSegments);
    }


    /// <summary>
    /// Only these public fields are written by JsonUtility, and load expects the same parallel-list
    /// layout.
    /// </summary>
    public struct SaveObject
    {
        public int[] _grownSegments;

        public List<double> _boxBaseCosts;
        public List<int> _boxTimesUsed;
        public List<bool> _boxActive;
        public List<int> _boxCaps;
        public List<int> _boxBaseCaps;
        public List<double> _boxBaseCapMults;

        public SaveObject(int[] newGrownSegments, List<double> boxBaseCosts, List<int> boxTimesUsed, List<bool> boxActive, List<int> boxCaps, List<int> boxBaseCaps, List<double> boxBaseCapMults)
        {
            _grownSegments = newGrownSegments;
            _boxBaseCosts = boxBaseCosts;
            _boxTimesUsed = boxTimesUsed;
            _boxActive = boxActive;
            _boxCaps = boxCaps;
            _boxBaseCaps = boxBaseCaps;
            _boxBaseCapMults = boxBaseCapMults;
        }
    }

}
