/*
 * Applies a render quality level from 0 up to a platform maximum. It maps the level to Unity's
 * quality setting, the reflection probe and the post-processing effects, saves the choice in
 * PlayerPrefs and updates the toggle sprites. The maximum is 2 on the macOS player, where the top
 * toggle is hidden and the menu shortened, and 3 elsewhere. Bloom depends on the open project's
 * sun intensity, so Set needs ProjectController.Instance.actualProject to be assigned.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public class QualityManager : MonoBehaviour
{
    public PostProcessVolume Volume;
    public ReflectionProbe Probe;

    public Image[] QualityToggles;
    public Sprite On;
    public Sprite Off;

    public GameObject MaxToggle;
    public RectTransform Menu;

    private readonly string qualityPrefs = "quality";
    /// <summary>
    /// Highest allowed level, set in Start; Set clamps every request to it, and Max selects it.
    /// </summary>
    private int max;

    public static QualityManager Instance;

    public bool isVignette;
    public bool isBloom;
    public bool isAO;
    public bool isReflection;
    public bool isCC;
    public int level;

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
    }


    private void OnApplicationQuit()
    {
        Instance = null;
    }


    private void Start()
    {
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            MaxToggle.SetActive(false);
            Menu.sizeDelta = new Vector2(Menu.sizeDelta.x, 250);

            max = 2;
        }
        else
        {
            MaxToggle.SetActive(true);
            Menu.sizeDelta = new Vector2(Menu.sizeDelta.x, 334);

            max = 3;
        }
    }


    /// <summary>
    /// A level saved earlier wins; otherwise Android starts at 0, iPhone at 1 and every other
    /// platform at 2, each clamped by Set.
    /// </summary>
    public void Init()
    {
        //Device quality saved?
        int savedLevel = PlayerPrefs.GetInt(qualityPrefs, -1);

        if (savedLevel > -1)
        {
            Set(savedLevel);
        }
        else
        {
            //Run platform specific defaults
            if (Application.platform == RuntimePlatform.Android)
            {
                Set(0);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Set(1);
            }
            else
            {
                Set(2);
            }
        }
    }


    public void Max()
    {
        Set(max);
    }


    /// <summary>
    /// Reflections from level 1; vignette, ambient occlusion and contrast from level 2; bloom from
    /// level 3, which only non-macOS-player builds can reach.
    /// </summary>
    public void Set(int newLevel)
    {
        level = Mathf.Clamp(newLevel, 0, max);

        QualitySettings.SetQualityLevel(level);

        //Reflections
        isReflection = (level > 0);
        Probe.enabled = isReflection;

        //Vignette
        isVignette = (level > 1);

        //Bloom
        isBloom = (level > 2);

        //AO
        isAO = (level > 1);

        //Contrast
        isCC = (level > 1);

        Vignette vignette;
        Volume.profile.TryGetSettings(out vignette);
        vignette.active = isVignette;

        AmbientOcclusion ambientOcclusion;
        Volume.profile.TryGetSettings(out ambientOcclusion);
        ambientOcclusion.active = isAO;

        ColorGrading colorGrading;
        Volume.profile.TryGetSettings(out colorGrading);
        colorGrading.active = isCC;

        // Extra contrast only at the top level. For example, level 2 on the macOS player (max 2)
        // gets contrast 10, while on other platforms it gets 0.
        if (isCC)
        {
            if (level == max)
            {
                colorGrading.contrast.value = 10;
            }
            else
            {
                colorGrading.contrast.value = 0;
            }
        }

        SetBloom();

        RefreshReflection();

        PlayerPrefs.SetInt(qualityPrefs, level);
        PlayerPrefs.Save();

        for (int i = 0; i < QualityToggles.Length; i++)
        {
            QualityToggles[i].sprite = Off;
        }

        // Expects one toggle per level, indexed by level.
        QualityToggles[level].sprite = On;
    }


    /// <summary>
    /// Passing false forces bloom off. Otherwise bloom rises as the sun dims below 0.5: a sun
    /// intensity of 0.2 gives (0.5 - 0.2) × 20 = 6, and 0.5 or more turns it off.
    /// </summary>
    public void SetBloom(bool isOn = true)
    {
        Bloom bloom;
        Volume.profile.TryGetSettings(out bloom);

        if (!isOn)
        {
            bloom.active = false;
            return;
        }

        if (isBloom)
        {
            float sunIntensity = ProjectController.Instance.actualProject.myHome.sunInt;

            if (sunIntensity < 0.5f)
            {
                bloom.active = true;
                bloom.intensity.value = (0.5f - sunIntensity) * 20f;
            }
            else
            {
                bloom.active = false;
            }
        }
        else
        {
            bloom.active = false;
        }
    }


    /// <summary>
    /// Restarts the render coroutine, so only the newest refresh request carries on; nothing
    /// happens while the probe is inactive.
    /// </summary>
    public void RefreshReflection()
    {
        if (Probe.isActiveAndEnabled)
        {
            StopCoroutine("RefreshReflectionCo");
            StartCoroutine("RefreshReflectionCo");
        }
    }


    /// <summary>
    /// Waits until the frame has finished, renders the probe once, then checks each frame until
    /// that render is done.
    /// </summary>
    private System.Collections.IEnumerator RefreshReflectionCo()
    {
        yield return new WaitForEndOfFrame();
        int renderId = Probe.RenderProbe();

        while (!Probe.IsFinishedRendering(renderId))
        {
            yield return null;
        }
    }
}
