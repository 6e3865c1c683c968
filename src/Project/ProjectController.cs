/*
 * Manages saved configuration projects. It scans persistent storage for project files, loads each
 * one as JSON in its own coroutine, and lists them as UI buttons sorted by name or by date, with
 * the autosave pinned first. It saves the open project either to its own file or to the autosave
 * file. Once a project is picked, StartConfiguration chooses the awning or the terrazza branch and
 * passes the shared actualProject to the matching controllers and inspectors, and the Refresh
 * methods push it to them again after edits. The static Instance exposes flags, materials and
 * dimensioning lists to other scripts, and AddTask/RemoveTask count pending work to drive the
 * loading screen.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

public class ProjectController : MonoBehaviour
{
    /// <summary>
    /// Joined with Application.version to build the version label in Start.
    /// </summary>
    [HideInInspector] public readonly string appYear = "2023";
    public float lineWidth = 2;
    /// <summary>
    /// VectorLineSetup uses the full value for the "Arrow" end cap and half of it for "Ends".
    /// </summary>
    public float arrowSize = 6;

    public LanguageEntry AppVersion;

    /// <summary>
    /// Coroutines fill this in the order their files finish loading. SortAlphabet or SortDate then
    /// reorders it, and BuildUI passes each entry's position as its button index, so positions here
    /// match ProjectButtons.
    /// </summary>
    [HideInInspector] public List<Project> AllProjects;
    /// <summary>
    /// The one project being edited, or null when nothing is selected. SaveNow, Delete and
    /// StartConfiguration check for null, but the Refresh, Undo and fabric-key methods read it
    /// directly.
    /// </summary>
    [HideInInspector] public Project actualProject;

    [Space(20)]

    public RectTransform ProjectParent;
    public RectTransform ProjectPrefab;

    public Sprite AutoSaveIcon;
    public Sprite DefaultIcon;

    public Button SelectButton;
    public Text ProjectInfo;

    [Space(20)]

    public InputField NameInput;
    public Text ProjectName;

    public GameObject SaveProjectUI;
    public GameObject NameExistsUI;

    [Space(20)]

    public MenuSwitcher MenuSwitcherScript;
    public AwningInspector AwningInspectorScript;
    public AwningsController AwningsControllerScript;
    public TerrazzaController TerrazzaControllerScript;
    public TerrazzaInspector TerrazzaInspectorScript;
    public UbeInspector UbeInspectorScript;
    public ShadowingInspector ShadowingInspectorScript;
    public MyHomeInspector MyHomeInspectorScript;
    public Sharing SharingScript;

    [Space(20)]

    public Intro IntroScript;
    public GameObject LoadingScreen;

    [Space(20)]

    public Transform Head;
    public Camera Eye;
    public FreeCamera FreeCameraScript;

    /// <summary>
    /// Used as the file name and, uppercased, as the project name stored in the autosave file;
    /// WaitForProjects finds it again by comparing lowercased names.
    /// </summary>
    [HideInInspector] public readonly string autosaveFileName = "autosave";
    /// <summary>
    /// Filters the directory scan and is appended to every file name written or deleted here.
    /// </summary>
    [HideInInspector] public readonly string fileExtension = ".wko2";
    /// <summary>
    /// Fabric group keys that GetAllowedFabricKeys strips from the vertical list in one terrazza
    /// case.
    /// </summary>
    private readonly string[] noZipFabric = new string[] { "soltis" };

    private UIProject[] ProjectButtons;
    /// <summary>
    /// Name typed by the user but not yet applied; SaveNow applies it through SaveName, and
    /// ClearProject empties it.
    /// </summary>
    private string tempName;

    /// <summary>
    /// Reference to the loaded project named like the autosave. Both sorts move it to index 0, and
    /// BuildUI gives it the AutoSaveIcon.
    /// </summary>
    private Project autosaveProject;

    /// <summary>
    /// True after CreateNew and false after SelectProject. It decides between fresh setup and
    /// LoadExisting, and whether the name fields start blank.
    /// </summary>
    private bool isNew;
    /// <summary>
    /// Remembers the last sort so that a reload through WaitForProjects keeps it.
    /// </summary>
    private bool dateSorted;
    /// <summary>
    /// Reset before each deserialization and filled by HandleDeserializationError if that call
    /// reports an error.
    /// </summary>
    private string deserializationError;
    /// <summary>
    /// Starts as the number of files found and drops by one per file that fails, so WaitForProjects
    /// stops once every remaining file has been added.
    /// </summary>
    private int projectCount;
    /// <summary>
    /// Snapshots for Undo, at most 20. StartConfiguration replaces it with an empty list.
    /// </summary>
    private List<Project> UndoList;

    //-------------------------------------------------------------------

    public static ProjectController Instance;

    // Static vars

    [Space(20)]
    [Header("Static vars")]
    public bool isTablet;
    /// <summary>
    /// Chooses which branch every later call uses: terrazza models when true, the awning model when
    /// false.
    /// </summary>
    public bool isTerrazza;
    /// <summary>
    /// Number of pending tasks behind the loading screen; see AddTask and RemoveTask.
    /// </summary>
    public int taskCounter;

    /// <summary>
    /// Set by the Refresh methods and SaveName, and cleared by a manual save, StartConfiguration,
    /// ClearProject and an Undo with nothing left.
    /// </summary>
    public bool isDirty;
    public int customerVersion;
    public bool retailerSignedIn;

    public Material MetalMaterial;
    public Material MetalExtraMaterial;

    public string actualFabricPath;
    public Material[] FabricMaterials;
    public Material[] VolantMaskMaterials;

    /// <summary>
    /// Set in StartConfiguration when the awning's volant is available, otherwise null; Delete also
    /// clears it.
    /// </summary>
    public string actualVolantPath;
    public Material[] PlusFrontMaterials;
    public Material[] PlusBackMaterials;

    public Material[] VerticalMaterials;
    public Material[] SubMaterials;
    public Material[] TopMaterials;

    public Material LedColorMaterial;

    public Material DecorRoofMaterial;
    public Material DecorSideMaterial;
    public Material DecorPillarMaterial;

    public bool showRoofVentIcons;
    public int inspectorIndex;
    /// <summary>
    /// Toggled or set by SwitchDimensions, which then rebuilds the active model.
    /// </summary>
    public bool showDimensions;

    /// <summary>
    /// Keeps one instance: a later copy destroys its own GameObject and returns before the global
    /// settings below are touched.
    /// </summary>
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        } 
        else
        {
            Instance = this;
        }

        Application.targetFrameRate = 60;
        Physics.queriesHitBackfaces = true;

        // Only the Windows player and the macOS editor count as desktop; every other platform,
        // including the macOS player and the Windows editor, is treated as a tablet.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            isTablet = false;
        }
        else
        {
            isTablet = true;
        }
    }

    private void OnApplicationQuit()
    {
        // Clears the static reference so it does not outlive the session.
        Instance = null;
    }

    /// <summary>
    /// Starts the project scan and sets up the line end caps before any project is opened.
    /// </summary>
    private void Start()
    {
        dateSorted = false;

        LoadAllProjects();
        VectorLineSetup();

        AppVersion.inlineString = "# " + Application.version + "\n© " + appYear + " Fenvero";

        // Replaces the field initializer's empty outer list with five empty inner lists.
        ubeCountClamped = new List<List<int>>();

        for (int i = 0; i < 5; i++)
        {
            ubeCountClamped.Add(new List<int>());
        }
    }


    /// <summary>
    /// Every 120 seconds it writes the autosave and then restarts itself. It is started by name so
    /// that StopCoroutine("AutoSave") elsewhere can cancel it and restart the timer.
    /// </summary>
    private IEnumerator AutoSave()
    {
        yield return new WaitForSeconds(120);
        SaveActualProject(true);
        StartCoroutine("AutoSave");
    }


    /// <summary>
    /// AddTask shows the loading screen here, and WaitForProjects hides it once every file is
    /// accounted for. One LoadProjectCo per file runs at the same time, and all of them add to the
    /// same new AllProjects list.
    /// </summary>
    public void LoadAllProjects()
    {
        AddTask();

        actualProject = null;
        SelectButton.interactable = false;
        ProjectnameToUI(true);

        // Directory.GetFiles returns full paths matching the extension.
        string[] files = Directory.GetFiles(Application.persistentDataPath, "*" + fileExtension);

        projectCount = files.Length;
        AllProjects = new List<Project>();
        ProjectButtons = new UIProject[files.Length];

        for (int i = 0; i < files.Length; i++)
        {
            StartCoroutine(LoadProjectCo(AllProjects, files[i]));
        }

        StartCoroutine("WaitForProjects");
    }


    /// <summary>
    /// Polls once per frame, because the load coroutines finish in no fixed order and failures
    /// shrink projectCount rather than adding an entry.
    /// </summary>
    private IEnumerator WaitForProjects()
    {
        while (AllProjects.Count < projectCount)
        {
            yield return new WaitForEndOfFrame();
        }

        autosaveProject = null;

        // The comparison lowercases the name, so any letter case of the autosave name matches; if
        // several match, the last one in the list wins.
        for (int i = 0; i < AllProjects.Count; i++)
        {
            if (!String.IsNullOrEmpty(AllProjects[i].name))
            {
                if (AllProjects[i].name.ToLower() == autosaveFileName)
                {
                    autosaveProject = AllProjects[i];
                }
            }
        }

        if (dateSorted)
            SortDate();
        else
            SortAlphabet();

        // Zeroing first means RemoveTask drops to -1, clamps back to 0 and hides the loading
        // screen whatever other tasks were counted.
        taskCounter = 0;
        RemoveTask();
    }


    /// <summary>
    /// Rebuilds the project list from scratch, one button per entry in AllProjects order.
    /// </summary>
    private void BuildUI()
    {
        ProjectInfo.text = "";

        // Destroy is deferred to the end of the frame, so the old buttons stay under ProjectParent
        // until then.
        for (int i = ProjectParent.childCount - 1; i >= 0; i--)
        {
            Destroy(ProjectParent.GetChild(i).gameObject);
        }

        // Buttons sit two to a row, 180 units per row plus 40. For example, 5 projects give
        // ceil(2.5) = 3 rows, so 40 + 540 = 580.
        float projectParentSizeY = 40 + Mathf.Ceil(AllProjects.Count * 0.5f) * 180;
        ProjectButtons = new UIProject[AllProjects.Count];

        for (int i = 0; i < AllProjects.Count; i++)
        {
            RectTransform projectChild = Instantiate(ProjectPrefab, ProjectParent);
            projectChild.localPosition = Vector3.zero;
            projectChild.localScale = Vector3.one;

            Sprite icon;

            if (AllProjects[i] == autosaveProject)
                icon = AutoSaveIcon;
            else
                icon = DefaultIcon;

            UIProject projectButton = projectChild.GetComponent<UIProject>();
            projectButton.Set(AllProjects[i], i, icon);
            ProjectButtons[i] = projectButton;
        }

        ProjectParent.sizeDelta = new Vector2(ProjectParent.sizeDelta.x, projectParentSizeY);
    }


    /// <summary>
    /// Reads the file's bytes through AsyncLoader, decodes them as UTF-8 and deserializes a
    /// Project. A readable file adds its project to the list; a missing or broken file only lowers
    /// projectCount so that WaitForProjects can still finish.
    /// </summary>
    private IEnumerator LoadProjectCo(List<Project> projects, string fileName)
    {
        // The scanned paths are already absolute, and Path.Combine returns the second argument
        // unchanged when it is rooted.
        string finalPath = Path.Combine(Application.persistentDataPath, fileName);

        yield return AsyncLoader.GetBytesAsync(finalPath, "GET", (byte[] returnData) =>
        {
            if (returnData != null)
            {
                string text = System.Text.Encoding.UTF8.GetString(returnData, 0, returnData.Length);

                deserializationError = "";
                // The Error handler marks each error as handled so Json.NET does not throw; the
                // captured message is the only sign of failure.
                Project project = JsonConvert.DeserializeObject<Project>(text, 
                    new JsonSerializerSettings 
                    { 
                        Error = HandleDeserializationError 
                    });

                if (String.IsNullOrEmpty(deserializationError))
                {
                    projects.Add(project);
                }
                else
                {
                    Debug.Log(deserializationError);
                    projectCount--;
                }
            }
            else
            {
                Debug.Log("No data for " + fileName);
                projectCount--;
            }
        });
    }


    private void HandleDeserializationError(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs errorArgs)
    {
        // Keeps the last error message; marking it handled lets deserialization carry on instead
        // of throwing.
        deserializationError = errorArgs.ErrorContext.Error.Message;
        errorArgs.ErrorContext.Handled = true;
    }


    public void SortAlphabet()
    {
        // Culture-aware comparison that ignores case; the autosave is then moved to the front
        // whatever its name sorts to.
        AllProjects.Sort((x, y) => String.Compare(x.name, y.name, StringComparison.CurrentCultureIgnoreCase));

        if (autosaveProject != null)
        {
            AllProjects.Remove(autosaveProject);
            AllProjects.Insert(0, autosaveProject);
        }

        dateSorted = false;
        BuildUI();
    }


    public void SortDate()
    {
        // Dates are stored as "yyyy-MM-dd_HHmm" with fixed-width fields, so an ordinal string
        // compare is chronological. Reversing the list puts the newest first.
        AllProjects.Sort((x, y) => String.Compare(x.date, y.date, StringComparison.Ordinal));
        AllProjects.Reverse();

        if (autosaveProject != null)
        {
            AllProjects.Remove(autosaveProject);
            AllProjects.Insert(0, autosaveProject);
        }

        dateSorted = true;
        BuildUI();
    }


    public void SetTempName(string newName)
    {
        tempName = newName;
    }


    public void SaveProjectAndRestart()
    {
        SaveNow(false, true);
    }


    public void SaveActualProject(bool autosave)
    {
        SaveNow(autosave, false);
    }


    /// <summary>
    /// Writes actualProject as JSON and can then restart through the intro. A restart happens even
    /// when no project is open.
    /// </summary>
    public void SaveNow(bool autosave, bool restart)
    {
        SaveProjectUI.SetActive(false);
        string filePath;

        if (actualProject != null)
        {
            // Drops the model of the branch not in use, so the file holds only the awning or only
            // the terrazza.
            if (isTerrazza)
            {
                actualProject.awning = null;
            }
            else
            {
                actualProject.terrazza = null;
            }

            // Saved so the rename check below can detect a changed name, and so an autosave can
            // put the name and file name back afterwards.
            string oldName = actualProject.name;
            string oldFileName = actualProject.fileName;

            if (!String.IsNullOrEmpty(tempName))
                SaveName();

            string fileName = "";

            // An autosave always goes to the fixed autosave file under the uppercased name. A
            // manual save reuses the project's file only when the name is unchanged; a renamed
            // project gets a new GUID file, and its previous file stays on disk.
            if (autosave)
            {
                actualProject.name = autosaveFileName.ToUpper();
                fileName = autosaveFileName;
            }
            else
            {
                if (oldName == actualProject.name)
                {
                    fileName = actualProject.fileName;

                    Debug.Log("!!!");
                }
                else
                {
                    fileName = Guid.NewGuid().ToString();
                }

                // A manual save restarts the 120-second autosave timer and marks the project
                // clean.
                StopCoroutine("AutoSave");
                StartCoroutine("AutoSave");
                isDirty = false;
            }

            actualProject.fileName = fileName;

            // This format is what SortDate compares and what SelectProject splits apart, so both
            // depend on it.
            actualProject.date = DateTime.Now.ToString("yyyy-MM-dd_HHmm");

            string jsonString = JsonConvert.SerializeObject(actualProject, Formatting.None);

            filePath = Path.Combine(Application.persistentDataPath, fileName + fileExtension);
            // WriteAllText replaces any existing file with the same name.
            File.WriteAllText(filePath, jsonString);

            // The autosave leaves the open project its own name and file
            if (autosave)
            {
                actualProject.name = oldName;
                actualProject.fileName = oldFileName;
            }
        }

        if (restart)
            IntroScript.Restart();
    }


    /// <summary>
    /// Applies the pending name and marks the project as changed.
    /// </summary>
    public void SaveName()
    {
        actualProject.name = tempName;
        isDirty = true;
    }


    /// <summary>
    /// Starts an unsaved project; it gets a file name on its first save in SaveNow.
    /// </summary>
    public void CreateNew()
    {
        actualProject = new Project();

        isNew = true;
        isDirty = false;
    }


    /// <summary>
    /// Expects an index that matches both AllProjects and ProjectButtons, as set up by BuildUI. It
    /// highlights only that button and fills the info text.
    /// </summary>
    public void SelectProject(int index)
    {
        actualProject = AllProjects[index];
        isNew = false;
        isDirty = true;

        for (int i = 0; i < ProjectButtons.Length; i++)
        {
            ProjectButtons[i].Select(false);
        }

        ProjectButtons[index].Select(true);
        SelectButton.interactable = true;

        string title = "";

        // A project with no awning is shown by its terrazza key.
        if (actualProject.awning == null)
            title = actualProject.terrazza.key;
        else
            title = actualProject.awning.name;

        // From "yyyy-MM-dd_HHmm" the date part is reordered to day, month, year, joined with "-"
        // for language 0 and "." otherwise. The four time digits are split into HH:mm.
        string[] dateTime = actualProject.date.Split("_");

        string[] date = dateTime[0].Split("-");
        string dateString = "";
        string delimiter = ".";

        if (LanguageController.Instance.actualLng == 0)
            delimiter = "-";

        dateString = date[2] + delimiter + date[1] + delimiter + date[0];

        ProjectInfo.text = actualProject.name + "\n" + title + "\n" + dateString + "\n" + dateTime[1].Substring(0, 2) + ":" + dateTime[1].Substring(2, 2);
    }


    /// <summary>
    /// Stops autosaving, clears composed pictures if the project has any, deletes its file, resets
    /// the fabric and volant paths, and rescans storage.
    /// </summary>
    public void Delete()
    {
        StopCoroutine("AutoSave");

        if (actualProject != null)
        {
            if (actualProject.myHome.comps != null)
            {
                PictureComposer.Instance.Clear();
            }

            DeleteFile(Path.Combine(Application.persistentDataPath, actualProject.fileName + fileExtension));
            actualProject = null;
            actualFabricPath = null;
            actualVolantPath = null;
            LoadAllProjects();
        }
    }


    /// <summary>
    /// Removes every file in persistent storage, not only project files, and then rescans.
    /// </summary>
    public void DeleteAll()
    {
        DirectoryInfo di = new DirectoryInfo(Application.persistentDataPath);
        foreach (FileInfo file in di.GetFiles())
        {
            file.Delete();
        }

        LoadAllProjects();
    }


    /// <summary>
    /// Opens the selected or new project for editing. It restarts the autosave timer, starts a
    /// fresh undo history, works out the branch, then builds the model, inspectors, home view,
    /// menus and quality.
    /// </summary>
    public void StartConfiguration()
    {
        if (actualProject != null)
        {
            StopCoroutine("AutoSave");
            StartCoroutine("AutoSave");

            ProjectnameToUI(isNew);
            isDirty = false;

            UndoList = new List<Project>();

            // An awning whose name is null counts as absent, and a terrazza whose key is null
            // counts as absent. The terrazza check runs last, so if both are placeholders the
            // awning branch wins.
            isTerrazza = actualProject.awning == null;

            if (actualProject.awning != null && actualProject.awning.name == null)
            {
                isTerrazza = true;
                actualProject.awning = null;
            }

            if (actualProject.terrazza != null && actualProject.terrazza.key == null)
            {
                isTerrazza = false;
                actualProject.terrazza = null;
            }


            if (!isTerrazza)
            {
                if (actualProject.awning.volant.available)
                {
                    // Looks up the volant fabric's group path, falling back to the awnings
                    // controller's default volant path.
                    actualVolantPath = ColorFabricController.Instance.GetFabricGroupPath(
                        actualProject.awning.volant.fabric, AwningsControllerScript.defaultVolantPath);

                    VolantController.Instance.Set();
                }
                else
                {
                    actualVolantPath = null;
                }

                ColorFabricController.Instance.LoadOnProjectStart(actualProject.awning);

                if (isNew)
                {
                    // A new project goes through full setup; a loaded one is rebuilt from its
                    // saved values.
                    AwningsControllerScript.AwningSetup(actualProject.awning, true);
                }
                else
                {
                    AwningsControllerScript.LoadExisting(actualProject.awning);
                }

                AwningInspectorScript.Set(actualProject.awning);
                BeautyShot(actualProject.awning, false);
            }
            else
            {
                if (isNew)
                {
                    TerrazzaControllerScript.TerrazzaSetup(actualProject.terrazza, true);
                }
                else
                {
                    TerrazzaControllerScript.LoadExisting(actualProject.terrazza);
                }

                TerrazzaInspectorScript.Set(actualProject.terrazza);
                UbeInspectorScript.Set(actualProject.terrazza);
                ShadowingInspectorScript.Set(actualProject.terrazza);
                BeautyShot(actualProject.terrazza, false);
            }

            MyHomeController.Instance.Set(isNew);
            MyHomeInspectorScript.Set(actualProject.myHome);

            MenuSwitcherScript.Set();
            MenuSwitcherScript.ActivateMenus(true, isTerrazza, 0);
            // QualityManager.Set reads actualProject.myHome for bloom, so this has to run after
            // the project is assigned.
            QualityManager.Instance.Init();

            SharingScript.Reset();
        }
    }


    /// <summary>
    /// Stops autosaving, removes the models of the active branch from the scene, and returns the
    /// name UI to the blank new-project state.
    /// </summary>
    public void ClearProject()
    {
        StopCoroutine("AutoSave");

        if (isTerrazza)
        {
            TerrazzaControllerScript.ClearTerrazzas();
        }
        else
        {
            AwningsControllerScript.ClearAwnings();
        }

        tempName = "";
        actualProject = null;

        ProjectnameToUI(true);
        isDirty = false;

        SharingScript.Reset();
    }


    /// <summary>
    /// With all set, rebuilds the awning geometry and the home view before refreshing the
    /// inspector; otherwise it only refreshes the inspectors. It always marks the project dirty.
    /// </summary>
    public void RefreshAwning(bool all)
    {
        if (all)
        {
            AwningsControllerScript.AwningSetup(actualProject.awning, false);
        }

        RefreshMyHome(all);
        AwningInspectorScript.Set(actualProject.awning);
        isDirty = true;
    }


    /// <summary>
    /// Same flow as RefreshAwning, refreshing all three terrazza inspectors.
    /// </summary>
    public void RefreshTerrazza(bool all)
    {
        if (all)
        {
            TerrazzaControllerScript.TerrazzaSetup(actualProject.terrazza, false);
        }

        RefreshMyHome(all);
        TerrazzaInspectorScript.Set(actualProject.terrazza);
        UbeInspectorScript.Set(actualProject.terrazza);
        ShadowingInspectorScript.Set(actualProject.terrazza);
        isDirty = true;
    }


    public void RefreshMyHome(bool all)
    {
        if (all)
        {
            MyHomeController.Instance.Set(false);
        }

        MyHomeInspectorScript.Set(actualProject.myHome);
        isDirty = true;
    }


    /// <summary>
    /// Type 0 is the main fabric, 1 vertical, 2 sub and 3 top; any other type gives an empty array.
    /// For the main fabric on a terrazza, category 3 uses the default keys and category 4 the
    /// PergoTex keys; any other category returns null.
    /// </summary>
    public string[] GetAllowedFabricKeys(int type, bool isVolant)
    {
        string[] filtered = null;

        switch(type)
        {
            case 0: //FABRIC
                {
                    if (isTerrazza)
                    {
                        switch (actualProject.terrazza.cat)
                        {
                            case 3:
                                filtered = AwningsControllerScript.defaultFabricGroupKeys;
                                break;
                            case 4:
                                filtered = AwningsControllerScript.pergoTexFabricGroupKeys;
                                break;
                        }
                    }
                    else
                    {
                        filtered = AwningsControllerScript.defaultFabricGroupKeys;
                    }

                    break;
                }
            case 1: //VERTICAL
                {
                    if (isTerrazza)
                    {
                        filtered = TerrazzaController.Instance.defaultVerticalFabric.fabricGroupKeys;

                        // For categories 1 and 2 with a first vertical of type 0, the noZipFabric
                        // keys are removed. Except also drops duplicate keys.
                        if (actualProject.terrazza.cat == 1 || actualProject.terrazza.cat == 2)
                        {
                            if (actualProject.terrazza.shadowing.verticals[0].type == 0)
                            {
                                filtered = filtered.Except(noZipFabric).ToArray(); //Remove Soltis
                            }
                        }
                    }
                    else
                    {
                        filtered = actualProject.awning.volant.fabricGroupKeys;
                    }

                    break;
                }
            case 2: //SUB
                {
                    filtered = TerrazzaController.Instance.defaultSubFabric.fabricGroupKeys;
                    break;
                }
            case 3: //TOP
                {
                    filtered = TerrazzaController.Instance.defaultTopFabric.fabricGroupKeys;
                    break;
                }
            default:
                {
                    filtered = new string[0];
                    break;
                }
        }

        return filtered;
    }


    /// <summary>
    /// For a new project it blanks both name fields and registers the label's LanguageEntry with
    /// the LanguageController. For an existing project it shows the project's name and unregisters
    /// that entry.
    /// </summary>
    private void ProjectnameToUI(bool newProject)
    {
        LanguageEntry entry = ProjectName.GetComponent<LanguageEntry>();

        if (newProject)
        {
            NameInput.text = "";
            ProjectName.text = "";

            LanguageController.Instance.AddEntry(entry);
        }
        else
        {
            NameInput.text = actualProject.name;
            ProjectName.text = actualProject.name;

            LanguageController.Instance.RemoveEntry(entry);
        }
    }


    /// <summary>
    /// Aims at 30% of the extension and half the height, then scales all sizes by 0.001 before
    /// framing the camera.
    /// </summary>
    public void BeautyShot(Awning awning, bool frontView)
    {
        Vector3 targetPosition = new Vector3(awning.ext.x * 0.3f, awning.height.y * 0.5f, 0);
        BeautyShot(targetPosition * 0.001f, awning.width.z * 0.001f, awning.ext.x * 0.001f, frontView);
    }


    /// <summary>
    /// Frames the deepest depth entry and the sum of all widths, aiming at 30% of that depth and
    /// half the front height.
    /// </summary>
    public void BeautyShot(Terrazza terrazza, bool frontView)
    {
        float depth = 0;

        for (int i = 0; i < terrazza.depths.Length; i++)
        {
            depth = Mathf.Max(depth, terrazza.depths[i].vector.z);
        }

        Vector3 targetPosition = new Vector3(depth * 0.3f, terrazza.heightFront.vector.z * 0.5f, 0);

        float width = 0;

        for (int i = 0; i < terrazza.widths.Length; i++)
        {
            width += terrazza.widths[i].vector.z;
        }

        BeautyShot(targetPosition * 0.001f, width * 0.001f, depth * 0.001f, frontView);
    }


    /// <summary>
    /// The camera controller is switched off while Head is placed and pointed, then switched back
    /// on with the new pivot and zoom limits.
    /// </summary>
    private void BeautyShot(Vector3 targetPosition, float width, float depth, bool frontView)
    {
        FreeCameraScript.enabled = false;
        
        // This distance fits half the width inside half the vertical field of view. For width 6
        // and a 60° view: 3 / tan 30° ≈ 5.2, plus depth 3 gives 8.2, plus 10 / 8.2 ≈ 1.2 gives
        // about 9.4. Zoom is then limited to 0.3 to 1.5 times that.
        float cameraDistance = Mathf.Abs(width * 0.5f * (1f / Mathf.Tan(Eye.fieldOfView * 0.5f * Mathf.Deg2Rad)));
        cameraDistance += depth; //Offset from camera
        cameraDistance += (1 / cameraDistance) * 10; //Angle adjusting

        FreeCameraScript.pivotPoint = targetPosition;
        FreeCameraScript.MinMaxDistance = new Vector2(cameraDistance * 0.3f, cameraDistance * 1.5f);
        Head.position = new Vector3(cameraDistance, targetPosition.y, 0);

        // Unless a front view is asked for, Head swings 50° around the vertical axis and 20°
        // around the forward axis about the target before looking at it.
        if (!frontView)
        {
            Head.RotateAround(targetPosition, Vector3.up, 50);
            Head.RotateAround(targetPosition, Vector3.forward, 20);
        }

        Head.LookAt(targetPosition);

        FreeCameraScript.enabled = true;
    }

    /// <summary>
    /// Stores a deep copy made by a JSON round trip. Replace makes Json.NET create fresh
    /// collections instead of adding to ones built by constructors. With 20 snapshots held, the
    /// oldest is dropped first.
    /// </summary>
    public void AddUndo()
    {
        //Deep Copy
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.ObjectCreationHandling = ObjectCreationHandling.Replace;

        Project snapshot = JsonConvert.DeserializeObject<Project>(JsonConvert.SerializeObject(actualProject), settings);

        if (UndoList.Count >= 20)
        {
            UndoList.RemoveAt(0);
        }

        UndoList.Add(snapshot);
    }


    /// <summary>
    /// Restores another copy of the newest snapshot, so the stored one is not shared, then reloads
    /// fabrics and fully refreshes the active branch, which marks the project dirty. With no
    /// snapshots it only marks the project clean.
    /// </summary>
    public void Undo()
    {
        if (UndoList.Count > 0)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.ObjectCreationHandling = ObjectCreationHandling.Replace;

            actualProject = JsonConvert.DeserializeObject<Project>(JsonConvert.SerializeObject(UndoList[UndoList.Count - 1]), settings);
            UndoList.RemoveAt(UndoList.Count - 1);

            if (isTerrazza)
            {
                ColorFabricController.Instance.LoadOnProjectStart(actualProject.terrazza);

                RefreshTerrazza(true);
            }
            else
            {
                ColorFabricController.Instance.LoadOnProjectStart(actualProject.awning);

                RefreshAwning(true);
            }
        }
        else
        {
            isDirty = false;
        }
    }


    public void SwitchDimensions()
    {
        showDimensions = !showDimensions;

        if (isTerrazza)
           RefreshTerrazza(true);
        else
            RefreshAwning(true);
    }


    public void SwitchDimensions(bool isOn)
    {
        showDimensions = isOn;

        if (isTerrazza)
            RefreshTerrazza(true);
        else
            RefreshAwning(true);
    }


    /// <summary>
    /// Points Vectrosity at the scene camera and registers the named end caps that dimension lines
    /// refer to.
    /// </summary>
    private void VectorLineSetup()
    {
        VectorLine.SetCamera3D(Eye);
        VectorLine.SetEndCap("EndOnly", EndCap.Back, 1, LineTexture, LineTexture);
        VectorLine.SetEndCap("Ends", EndCap.Mirror, arrowSize * 0.5f, LineTexture, LineTexture);
        VectorLine.SetEndCap("Arrow", EndCap.Mirror, -arrowSize, -arrowSize, arrowSize, arrowSize, LineTexture, ArrowTexture);
    }


    /// <summary>
    /// AddTask and RemoveTask form a counter; the loading screen shows while it is above zero, and
    /// RemoveTask never lets it fall below zero.
    /// </summary>
    public void AddTask()
    {
        taskCounter++;

        if (!LoadingScreen.activeInHierarchy)
            LoadingScreen.SetActive(true);
    }

    public void RemoveTask()
    {
        taskCounter--;

        if (taskCounter <= 0)
        {
            LoadingScreen.SetActive(false);
            taskCounter = 0;
        }
    }

    /// <summary>
    /// Removes every file in persistent storage whose lowercased name does not end with the project
    /// extension.
    /// </summary>
    private void DeleteNonWko()
    {
        string[] files = Directory.GetFiles(Application.persistentDataPath);

        for (int i = 0; i < files.Length; i++)
        {
            string fileName = new FileInfo(files[i]).Name.ToLower();

            if (!fileName.EndsWith(fileExtension, StringComparison.InvariantCulture))
            {
                DeleteFile(files[i]);
            }
        }
    }


    /// <summary>
    /// A failed delete is logged and swallowed, so callers carry on and rescan regardless.
    /// </summary>
    private void DeleteFile(string path)
    {
        try
        {
            File.Delete(path);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    [Header("Dimensioning")]
    public Texture2D LineTexture;
    public Texture2D ArrowTexture;

    public List<int> basicsClamped = new List<int>();
    public List<int> roofOverhangsClamped = new List<int>();
    public List<int> roofFramesClamped = new List<int>();
    public List<int> wallsClamped = new List<int>();
    public List<int> heatingsFrontClamped = new List<int>();
    public List<int> heatingsBackClamped = new List<int>();
    public List<int> roofExtendClamped = new List<int>();
    public List<int> pillarCountClamped = new List<int>();
    public List<int> pillarSideOffsetClamped = new List<int>();
    public List<int> topExtendClamped = new List<int>();
    /// <summary>
    /// Filled with five inner lists in Start.
    /// </summary>
    public List<List<int>> ubeCountClamped = new List<List<int>>();
    public List<int> ubeClassicCountClamped = new List<int>();
    public List<int> ubeElementWidthClamped = new List<int>();
    public List<int> ubeElementHeightClamped = new List<int>();
    public List<int> bearingsClamped = new List<int>();
    public List<int> backHeatingsClamped = new List<int>();
    public List<int> transportProfilesClamped = new List<int>();

    public readonly string[] lngHeight = new string[] { "LEW", "UKW", "BIM", "OKWA" };
    public readonly string[] lngHeightFrontTerrazza = new string[] { "LEE", "UKR", "BIG", "OKG" };
    public readonly string[] lngHeightFrontAwning = new string[] { "UK", "UK", "UK", "UK" };
    public readonly string[] lngHeightTop = new string[] { "TEW", "OKW", "OKW", "BKWA" };
    public enum Directions
    {
        Width,
        Height,
        HeightFront,
        Extend,
        ExtendInOut,
        Depth, 
        DepthAsWidth,
        RoofExtend
    }
}
