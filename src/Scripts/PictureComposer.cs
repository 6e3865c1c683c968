/*
 * Keeps the current project's photo compositions (myHome.comps) in step with textures and
 * thumbnail buttons, and opens one of them in a photo view. Each saved photo and mask is decoded
 * into a texture, and the user can add a photo from the mobile gallery or a desktop file dialog,
 * or pick one of three built-in examples. Opening a composition swaps the main camera for
 * PictureEye, hides MyHomeObjects, fits the photo rects to the photo's aspect and hands pose and
 * field of view to PictureCamScript. actualComp indexes comps, userPhotos, userMasks and
 * userConfigButtons together, with -1 meaning no user composition. Mask edits are written back as
 * PNG bytes by SaveMask only while maskIsDirty is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Networking;
using System;

public class PictureComposer : MonoBehaviour
{
   /// <summary>
   /// Thumbnail buttons for user compositions, filled in the same order as userPhotos and userMasks
   /// so one index addresses all three.
   /// </summary>
   private List<PictureConfigButton> userConfigButtons = new List<PictureConfigButton>();
   private List<Texture2D> userPhotos = new List<Texture2D>();
   private List<Texture2D> userMasks = new List<Texture2D>();
   public Masking MaskingScript;
   [HeaderAttribute("Inspector")]
   public GameObject Info;
   public GameObject Menu;
   [HideInInspector] public Color clearColor = Color.clear;
   [HideInInspector] public Color maskColor = new Color(1f, 1f, 1f, 1f);
   public RectTransform Container;
   public Image HelpImage;
   public Sprite[] HelpSprites;
   public PictureButton[] PictureButtons;
   public Sprite[] Icons;
   public Slider FOV;
   public GameObject BrushButton;
   public GameObject EraseToggle;
   public GameObject BrushSlider;

   [HeaderAttribute("UI")]
   public GameObject PictureUI;
   public ScrollRect ThumbsScroller;
   public RectTransform UserContent;
   public PictureConfigButton UserPrefab;
   public RectTransform MainContent;
   public PictureConfigButton[] ExampleButtons;
   public Texture2D[] Examples;

   [Space(20)]
   public GameObject PhotoView;
   public RawImage[] MainPhotos;
   public RectTransform[] FitterRects;
   public RawImage[] Masks;

   [Space(20)]
   public Camera Eye;
   public Camera PictureEye;
   public Transform PictureHead;
   public PictureCam PictureCamScript;
   public GameObject[] MyHomeObjects;
   [HideInInspector] public bool maskIsDirty;
   private int actualComp = 0;
   /// <summary>
   /// Key i is given to PictureButtons[i] in Start, and Switch treats index 4 as the mask-painting
   /// mode.
   /// </summary>
   private readonly string[] modifyKeys = { "moveUpSide", "moveDepth", "rotateXZ", "rotateY", "maskMode" };
   private readonly string[] exampleKeys = { "Default01", "Default02", "Default03" };
   /// <summary>
   /// Passed to NativeGallery.LoadImageAtPath as the largest allowed image size.
   /// </summary>
   private const int maxSize = 2048;
   /// <summary>
   /// JPEG quality used when photos are encoded in TextureToBytes.
   /// </summary>
   private const int compression = 75;
   /// <summary>
   /// Reference box taken from FitterRects[0] in Start, before ScaleFitters resizes it; every later
   /// fit starts from this size.
   /// </summary>
   private Vector2 originalSize;
   private PictureComp[] sampleCompositions;
   /// <summary>
   /// Project name captured in Init; SaveMask writes only while the current project still has this
   /// name.
   /// </summary>
   private string actualProjectName;

   /// <summary>
   /// Container height while the thumbnail list and Info are shown; maxY is used while the photo
   /// view is open.
   /// </summary>
   private const float minY = 440f;
   private const float maxY = 1402f;

   public static PictureComposer Instance = null; //singleton

   void Awake()
   {
      // A second instance destroys its own GameObject, so Instance keeps pointing at the first
      // one.
      if (Instance != null && Instance != this)
      {
         Destroy(gameObject);
         return;
      }
      else Instance = this;
   }

   void OnApplicationQuit()
   {
      Instance = null;
   }

   void Start()
   {
      originalSize = FitterRects[0].sizeDelta;

      PictureEye.enabled = false;
      PhotoView.SetActive(false);
      BrushButton.SetActive(false);
      EraseToggle.SetActive(false);
      BrushSlider.SetActive(false);
      for (int i = 0; i < PictureButtons.Length; i++)
      {
         PictureButtons[i].Set(Icons[i], modifyKeys[i]);
         // The loop variable is copied so each listener keeps its own index instead of sharing the
         // final value of i.
         int index = i;
         PictureButtons[i].MainButton.onClick.AddListener(() => Switch(index));
      }
      for (int i = 0; i < ExampleButtons.Length; i++)
      {
         // Examples and exampleKeys are indexed by button index, so both must be at least as long
         // as ExampleButtons.
         ExampleButtons[i].Set(Examples[i], exampleKeys[i], null);
         int index = i;
         ExampleButtons[i].MainButton.onClick.AddListener(() => SelectExample(index));
      }
   }

   /// <summary>
   /// The pending mask is saved before the project dimensions are switched and the UI is rebuilt
   /// from the project data.
   /// </summary>
   public void OpenUI()
   {
      PictureCamScript.Stop();
      SaveMask();
      ProjectController.Instance.SwitchDimensions(false);
      PictureUI.SetActive(true);
      Init();
   }

   public void Init()
   {
      actualProjectName = ProjectController.Instance.actualProject.name;

      Container.sizeDelta = new Vector2(Container.sizeDelta.x, minY);
      Info.SetActive(true);
      Menu.SetActive(false);
      BrushButton.SetActive(false);
      EraseToggle.SetActive(false);
      BrushSlider.SetActive(false);
      // With actualComp at -1, the SaveMask inside Clear writes nothing; OpenUI has already saved
      // before calling Init.
      actualComp = -1;

      userPhotos = new List<Texture2D>();
      userMasks = new List<Texture2D>();

      Clear();
      maskIsDirty = false;

      FOV.minValue = 20f;
      FOV.maxValue = 120f;
      FOV.value = 60f;
      PictureEye.fieldOfView = 60f;

      // One composition per example button, holding position and rotation as integer vectors as
      // PictureComp stores them, plus a field of view.
      sampleCompositions = new PictureComp[3];
      sampleCompositions[0] = new PictureComp();
      sampleCompositions[0].pos = new Vector3Int(3125, 187, 275);
      sampleCompositions[0].rot = new Vector3Int(472, 41131, -729);
      sampleCompositions[0].fov = 60;

      sampleCompositions[1] = new PictureComp();
      sampleCompositions[1].pos = new Vector3Int(2350, 1787, 812);
      sampleCompositions[1].rot = new Vector3Int(182, -23639, -10681);
      sampleCompositions[1].fov = 69;

      sampleCompositions[2] = new PictureComp();
      sampleCompositions[2].pos = new Vector3Int(1825, 937, 400);
      sampleCompositions[2].rot = new Vector3Int(1066, -21581, -7384);
      sampleCompositions[2].fov = 60;

      BuildUI();
   }

   public void Clear()
   {
      SaveMask();
      DeleteAllTextures();
   }

   /// <summary>
   /// Rebuilds user thumbnails from comps: old buttons are destroyed, then each comp with non-empty
   /// photo bytes gets a photo texture, a mask texture and a button.
   /// </summary>
   private void BuildUI()
   {
      if (userConfigButtons != null) {
         for (int i = 0; i < userConfigButtons.Count; i++) {
            Destroy(userConfigButtons[i].gameObject);
         }
         userConfigButtons.Clear();
      }
   
      int len = 0;
      if (ProjectController.Instance.actualProject.myHome.comps != null) {
         len = ProjectController.Instance.actualProject.myHome.comps.Length;

         //userphotos & masks
         userConfigButtons.Clear();
         DeleteAllTextures();
      
         for (int i = 0; i < len; i++)
         {
            string myName = "";
            // Autosaved or unnamed projects label thumbnails "1", "2" and so on; other projects
            // use the project name, e.g. "Kitchen 2".
            if (ProjectController.Instance.actualProject.name == ProjectController.Instance.autosaveFileName || string.IsNullOrEmpty(ProjectController.Instance.actualProject.name))
            {
               myName = (i+1).ToString();
            }
            else
            {
               myName = ProjectController.Instance.actualProject.name + " " + (i + 1).ToString();
            }

            // Comps with empty photo bytes are skipped, so the lists and buttons then hold fewer
            // entries than comps.
            if (TextureFromProject(ProjectController.Instance.actualProject.myHome.comps[i].photo, out Texture2D photoTex))
            {
               photoTex.name = myName + ".photo";
               if (TextureFromProject(ProjectController.Instance.actualProject.myHome.comps[i].mask, out Texture2D maskTex))
               {
                  maskTex.name = myName + ".mask";
               }
               else
               {
                  // Comps without stored mask bytes get a fully transparent mask the size of the
                  // photo.
                  maskTex = NewMask(photoTex);
                  maskTex.name = "new.mask";
               }
               userPhotos.Add(photoTex);
               userMasks.Add(maskTex);

               PictureConfigButton newButton = Instantiate(UserPrefab, UserContent);
               newButton.Set(photoTex, null, myName);
               userConfigButtons.Add(newButton);

               int index = userConfigButtons.IndexOf(newButton);
               newButton.MainButton.onClick.AddListener(() => SelectUserThumb(index));
            }
         }
      }

      // Two thumbnails per 180-unit row: len 3 gives ceil(4 × 0.5) = 2 rows, or 360; len 4 gives
      // ceil(2.5) = 3 rows, or 540. MainContent adds 590 on top.
      float contentHeight = Mathf.Ceil((len + 1) * 0.5f) * 180f;
      UserContent.sizeDelta = new Vector2(UserContent.sizeDelta.x, contentHeight);
      MainContent.sizeDelta = new Vector2(MainContent.sizeDelta.x, contentHeight + 590f);
      // A vertical normalized position of 1 scrolls the list to its top.
      ThumbsScroller.normalizedPosition = new Vector2(ThumbsScroller.normalizedPosition.x, 1f);
   }

   /// <summary>
   /// No range check here; callers need actualComp to point at an existing mask.
   /// </summary>
   public Texture2D GetActualMask()
   {
      return userMasks[actualComp];
   }

   public void Close()
   {
      // Stops a desktop image load that is still running, so it cannot open the photo view after
      // the UI has closed.
      StopAllCoroutines();
      SaveMask();
      PictureUI.SetActive(false);
      PhotoView.SetActive(false);
      Info.SetActive(true);
      Menu.SetActive(false);
      actualComp = -1;
      Container.sizeDelta = new Vector2(Container.sizeDelta.x, minY);
      Eye.enabled = true;
      PictureEye.enabled = false;
      PictureCamScript.Stop();
      MaskingScript.Stop();
      for (int i = 0; i < MyHomeObjects.Length; i++)
      {
         MyHomeObjects[i].SetActive(true);
      }
   }

   public void AddNew()
   {
      // Mobile builds pick from the gallery; every other platform uses the standalone file dialog.
      if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
      {
         NativeGallery.Permission permission = NativeGallery.GetImageFromGallery((path) =>
         {
            Debug.Log("Image path: " + path);
            if (path != null)
            {
               // Create Texture from selected image
               Texture2D tex = NativeGallery.LoadImageAtPath(path, maxSize);
               if (tex == null)
               {
                  Debug.Log("Couldn't load texture from " + path);
                  return;
               }
               ShowNewUserImage(tex);
            }
            else
            {
               Debug.Log("Image path: Error");
               return;
            }
         }, "Select an image", "image/*");

         Debug.Log("Permission result: " + permission);
         // On a denied or not-yet-granted permission, the app settings page is opened so the user
         // can allow access.
         if (permission == NativeGallery.Permission.Denied || permission == NativeGallery.Permission.ShouldAsk)
         {
            NativeGallery.OpenSettings();
         }
      }
      else //PC EDITOR
      {
         var extensions = new[] {
            new SFB.ExtensionFilter("Image Files", "jpg", "png"),
         };
         StandalonePath(SFB.StandaloneFileBrowser.OpenFilePanel("", "", extensions, false));
      }
   }

   void StandalonePath(string[] paths)
   {
      // A cancelled dialog yields no path or an empty one, and nothing is loaded; the path is
      // turned into a file URI for UnityWebRequest.
      if (paths.Length != 0 && !string.IsNullOrEmpty(paths[0]))
      {
         StartCoroutine("LoadOnDesktop", new System.Uri(paths[0]).AbsoluteUri);
      }
   }

   IEnumerator LoadOnDesktop(string url)
   {
      UnityWebRequest request = UnityWebRequestTexture.GetTexture(url);
      yield return request.SendWebRequest();

      if (request.result != UnityWebRequest.Result.Success)
      {
         Debug.Log(request.error);
      }
      else
      {
         ShowNewUserImage(((DownloadHandlerTexture)request.downloadHandler).texture);
      }
      request.Dispose();
   }

   /// <summary>
   /// actualComp is -1 for examples, so SaveActualValues and Distort leave the project untouched,
   /// and brushing is hidden; each call builds a fresh blank mask.
   /// </summary>
   public void SelectExample(int index)
   {
      actualComp = -1;
      BrushButton.SetActive(false);
      BrushSlider.SetActive(false);
      ShowMainPhoto(sampleCompositions[index], Examples[index], NewMask(Examples[index]));
   }

   /// <summary>
   /// Adds an imported photo as a new composition with a GUID file id, the photo as JPEG and a
   /// blank mask as PNG, then opens it.
   /// </summary>
   void ShowNewUserImage(Texture2D tex)
   {
      Texture2D maskTex = NewMask(tex);

      PictureComp comp = new PictureComp();
      comp.file = Guid.NewGuid().ToString();
      comp.fov = 60;
      comp.photo = TextureToBytes(tex, false);
      comp.mask = TextureToBytes(maskTex, true);

      // actualComp is set to the index the comp gets once AddComposition appends it: with 2
      // existing comps it becomes 2.
      if (ProjectController.Instance.actualProject.myHome.comps != null) {
         actualComp = ProjectController.Instance.actualProject.myHome.comps.Length;
      } else {
         actualComp = 0;
      }

      AddComposition(comp);
      userPhotos.Add(tex);
      userMasks.Add(maskTex);

      // A button is appended so userConfigButtons also gains an entry at actualComp.
      PictureConfigButton newButton = Instantiate(UserPrefab, UserContent);
      userConfigButtons.Add(newButton);

      BrushButton.SetActive(true);
      BrushSlider.SetActive(true);

      ShowMainPhoto(comp, tex, maskTex);
   }

   /// <summary>
   /// Only marks the thumbnail as selected; Select then opens it.
   /// </summary>
   public void SelectUserThumb(int index)
   {
      actualComp = index;
      for (int i = 0; i < userConfigButtons.Count; i++)
      {
         userConfigButtons[i].SelectMe(i == index);
      }
   }

   public void Select()
   {
      // Opens the selected user composition only when its thumbnail has a texture.
      if (actualComp >= 0 && userConfigButtons[actualComp].Icon.texture != null)
      {
         ShowMainPhoto(ProjectController.Instance.actualProject.myHome.comps[actualComp], userPhotos[actualComp], userMasks[actualComp]);

         BrushButton.SetActive(true);
         BrushSlider.SetActive(true);
      }
   }

   void ShowMainPhoto(PictureComp pictureComp, Texture2D photo, Texture2D mask)
   {
      for (int i = 0; i < MainPhotos.Length; i++)
      {
         MainPhotos[i].texture = photo;
      }

      for (int i = 0; i < Masks.Length; i++)
      {
         Masks[i].texture = mask;
      }

      ScaleFitters(photo.width, photo.height);
      Show(pictureComp);
   }

   /// <summary>
   /// Fits the photo inside originalSize while keeping its aspect. For an 800×600 box, a 1000×1000
   /// photo takes the first branch and gets 600×600; a 2000×1000 photo takes the second and gets
   /// 800×400.
   /// </summary>
   void ScaleFitters(int width, int height)
   {
      Vector2 newSize = Vector2.zero;
      if (originalSize.x / originalSize.y > (float)width / height)
      {
         newSize = new Vector2(originalSize.y * width / height, originalSize.y);
      }
      else
      {
         newSize = new Vector2(originalSize.x, originalSize.x * height / width);
      }
      for (int i = 0; i < FitterRects.Length; i++)
      {
         FitterRects[i].sizeDelta = newSize;
      }
   }

   /// <summary>
   /// Switches to the photo view: PictureEye replaces Eye, MyHomeObjects are hidden and Switch(0)
   /// selects the first mode. The camera script is reset before the composition's transform and FOV
   /// are applied.
   /// </summary>
   void Show(PictureComp pictureComp)
   {
      MaskingScript.Init();
      MaskingScript.Stop();

      Eye.enabled = false;
      PictureEye.enabled = true;
      for (int i = 0; i < MyHomeObjects.Length; i++)
      {
         MyHomeObjects[i].SetActive(false);
      }
      PictureUI.SetActive(false);
      Info.SetActive(false);
      Menu.SetActive(true);
      PhotoView.SetActive(true);
      Container.sizeDelta = new Vector2(Container.sizeDelta.x, maxY);
      Switch(0);

      PictureCamScript.Reset();
      PictureEye.fieldOfView = pictureComp.fov;
      PictureCamScript.InitTransform(pictureComp);
      FOV.value = pictureComp.fov;
      PictureCamScript.SetAndStart(0);

      // The sun is given a fixed direction and full intensity while a photo is shown.
      MyHomeController.Instance.SunDirection(0f);
      MyHomeController.Instance.SunIntensity(1f);
   }

   /// <summary>
   /// Removes the current composition's textures and its entry in comps, then BuildUI recreates all
   /// thumbnails so indices match again; comps must be non-null.
   /// </summary>
   public void Delete()
   {
      DeleteTextures(actualComp); //delete only the actual ones UI-related textures
      
      //delete actual project's appropriate compositions
      List<PictureComp> newComps = new List<PictureComp>();
      for (int i = 0; i < ProjectController.Instance.actualProject.myHome.comps.Length; i++)
      {
         if (i != actualComp)
         {
            newComps.Add(ProjectController.Instance.actualProject.myHome.comps[i]);
         }
      }
      ProjectController.Instance.actualProject.myHome.comps = newComps.ToArray();

      actualComp = -1;
      BuildUI();
   }

   public void DeleteAllTextures()
   {
      // Works from the end because DeleteTextures removes entries and shifts later ones down.
      for (int i = userPhotos.Count - 1; i >= 0; i--)
      {
         DeleteTextures(i);
      }
      for (int i = userMasks.Count - 1; i >= 0; i--)
      {
         DeleteTextures(i);
      }

      userPhotos.Clear();
      userMasks.Clear();

      for (int i = 0; i < MainPhotos.Length; i++)
      {
         MainPhotos[i].texture = null;
      }
      for (int i = 0; i < Masks.Length; i++)
      {
         Masks[i].texture = null;
      }

      actualComp = -1;
      // Frees asset memory no longer referenced after the textures are destroyed.
      Resources.UnloadUnusedAssets();
   }

   /// <summary>
   /// Destroys and removes the photo and mask at index; an out-of-range index or a null entry is
   /// skipped for that list.
   /// </summary>
   void DeleteTextures(int index)
   {
      if (userPhotos.Count > index && userPhotos[index] != null)
      {
         Destroy(userPhotos[index]);
         userPhotos.RemoveAt(index);
      }
      if (userMasks.Count > index && userMasks[index] != null)
      {
         Destroy(userMasks[index]);
         userMasks.RemoveAt(index);
      }
   }

   /// <summary>
   /// Stores integer camera position and rotation into the current comp; nothing is written for
   /// examples, where actualComp is -1.
   /// </summary>
   public void SaveActualValues(Vector3Int pos, Vector3Int rot)
   {
      if (actualComp >= 0 && ProjectController.Instance.actualProject != null)
      {
         ProjectController.Instance.actualProject.myHome.comps[actualComp].pos = pos;
         ProjectController.Instance.actualProject.myHome.comps[actualComp].rot = rot;
      }
   }

   /// <summary>
   /// Appends by copying comps into an array one element longer; a null comps becomes a one-element
   /// array.
   /// </summary>
   void AddComposition(PictureComp pictureComp)
   {
      PictureComp[] newComps;
      if (ProjectController.Instance.actualProject.myHome.comps != null)
      {
         newComps = new PictureComp[ProjectController.Instance.actualProject.myHome.comps.Length + 1];
         for (int i = 0; i < ProjectController.Instance.actualProject.myHome.comps.Length; i++)
         {
            newComps[i] = ProjectController.Instance.actualProject.myHome.comps[i];
         }
      }
      else
      {
         newComps = new PictureComp[1];
      }
      newComps[newComps.Length - 1] = pictureComp;
      ProjectController.Instance.actualProject.myHome.comps = newComps;
   }

   void SaveMask()
   {
      if (maskIsDirty)
      {
         // Writes only when comps and userMasks both have an entry at actualComp and the same
         // project is still loaded; the flag is cleared either way.
         if (ProjectController.Instance.actualProject.myHome.comps != null && actualComp >= 0 && 
          ProjectController.Instance.actualProject.myHome.comps.Length > actualComp &&
          ProjectController.Instance.actualProject.name == actualProjectName &&
            userMasks.Count > actualComp && userMasks[actualComp] != null)
         {
            ProjectController.Instance.actualProject.myHome.comps[actualComp].mask = TextureToBytes(userMasks[actualComp], true);
         }
         maskIsDirty = false;
      }
   }

   /// <summary>
   /// index selects the help sprite, the highlighted button and the camera mode.
   /// </summary>
   public void Switch(int index)
   {
      HelpImage.sprite = HelpSprites[index];
      for (int i = 0; i < PictureButtons.Length; i++)
      {
         PictureButtons[i].Switch(i == index);
      }

      PictureCamScript.SetAndStart(index);

      // Mode 4 stops the camera and starts mask painting with the dirty flag cleared; any other
      // mode resumes the camera and saves mask changes.
      if (index == 4)
      {
         PictureCamScript.Stop();
         EraseToggle.SetActive(true);
         MaskingScript.StartPainting();
         maskIsDirty = false;
      }
      else
      {
         PictureCamScript.Go();
         EraseToggle.SetActive(false);
         MaskingScript.Stop();
         SaveMask();
      }
   }

   /// <summary>
   /// Applies the FOV slider; the stored value is truncated to an int, so 69.8 becomes 69.
   /// </summary>
   public void Distort(float value)
   {
      PictureEye.fieldOfView = value;

      if (ProjectController.Instance.actualProject.myHome.comps != null && actualComp >= 0)
      {
         ProjectController.Instance.actualProject.myHome.comps[actualComp].fov = (int)value;
      }
   }

   /// <summary>
   /// Masks go to PNG so their alpha survives; photos go to JPEG at the compression quality.
   /// </summary>
   byte[] TextureToBytes(Texture2D tex, bool hasAlpha)
   {
      byte[] bytes;
      if (hasAlpha)
      {
         bytes = tex.EncodeToPNG();
      }
      else
      {
         bytes = tex.EncodeToJPG(compression);
      }

      return bytes;
   }

   /// <summary>
   /// Empty bytes return false and a null texture; otherwise LoadImage replaces the 2×2 placeholder
   /// with the decoded size.
   /// </summary>
   bool TextureFromProject(byte[] textureBytes, out Texture2D tex)
   {
      bool hasTexture = false;
      if (textureBytes.Length > 0)
      {
         hasTexture = true;
         tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
         tex.LoadImage(textureBytes);
         tex.Apply();
      }
      else
      {
         hasTexture = false;
         tex = null;
      }

      return hasTexture;
   }

   /// <summary>
   /// A fully transparent mask with the same size as original.
   /// </summary>
   Texture2D NewMask(Texture2D original)
   {
      Texture2D tex = new Texture2D(original.width, original.height, TextureFormat.RGBA32, false);
      Color32[] cols = new Color32[original.width * original.height];
      for (int i = 0; i < cols.Length; i++)
      {
         cols[i] = clearColor;
      }
      tex.SetPixels32(cols);
      tex.Apply();
      tex.name = "new_" + DateTime.Now.ToString("ssss");
      return tex;
   }
}
