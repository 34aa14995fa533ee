/*
 * Downloads four asset bundles in index order at startup, using Unity's cache with one version
 * hash per bundle, then loads the Login scene. LoadAllAsset builds a server URL for each index
 * from parallel arrays and waits on LoadAssetBundleCoroutine for each one. A failure sets
 * networkError, shows the error dialog and stops the loop, and Retry starts it again from index 0.
 * Each loaded bundle goes into a field chosen by index, and its slot in maxAssetBundle is set to
 * 1. The index 0 and index 2 bundles then fill Spine skeleton data assets, and index 3
 * instantiates a sound object. The object is kept across scene loads, so later scenes can read the
 * bundle fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.Networking;
public class MyAssetBundleManager : MonoBehaviour
{
    /// <summary>
    /// Number of bundles LoadAllAsset loads; it must not exceed the length of fileName,
    /// assetBundleLink or hashBundle, all 4, or indexing goes out of range.
    /// </summary>
    private int countAssetBundle = 4;
    public AssetBundle _textureAssetBundle;
    public AssetBundle _prefabBundle;
    private AssetBundle _soundBundle;
    private AssetBundle _spinePlayerBundle;
    public AssetBundle _prefabBundle2;
    /// <summary>
    /// Only slots 0 to 3 are written; a 1 marks that bundle index as loaded. GetAssetBundles and
    /// GetAssetBundle save the whole array to PlayerPrefs under "CacheBundle".
    /// </summary>
    private int[] maxAssetBundle = new int[15];

    /// <summary>
    /// fileName and assetBundleLink are parallel by bundle index: for index 1 the URL gets
    /// path=Prefabs/bggp and filename=bggp.
    /// </summary>
    private readonly string[] fileName = new string[]{
        "ui",
        "bggp",
        "_player",
        "_sounds"
    };
    string[] assetBundleLink = new string[]{
        "Texture/ui",
        "Prefabs/bggp",
        "Texture/_player",
        "Sound/_sounds"
    };
    /// <summary>
    /// Sent as the platform query parameter in every bundle URL.
    /// </summary>
    private string platform = "MacOS";

    public LoadingController _loadingController;
    public Text _textPatch;
    public GameObject _dialogErrorConnect;

    //spine
    private string[] nameConvert = {
        "knight_SkeletonData",
        "archer_SkeletonData",
        "Tank_SkeletonData",
        "assasin_SkeletonData",
        "Witch_SkeletonData",
        "littleDoctor_SkeletonData",
        "Samurai_SkeletonData",
        "kamadier_SkeletonData",
    };

    /// <summary>
    /// Each entry is filled from its own name: the text before its first underscore picks the atlas
    /// and the JSON in the player bundle.
    /// </summary>
    public SkeletonDataAsset[] _skeLoadBundles;
    /// <summary>
    /// Filled by index from nameConvert rather than from the assets' own names, so it must not hold
    /// more than the 8 names listed there.
    /// </summary>
    public SkeletonDataAsset[] convertSkeleton;
    public SkeletonDataAsset[] convertMapSkeleton;
    /// <summary>
    /// One version hash per bundle index, parsed with Hash128.Parse as the cache key; changing an
    /// entry makes that bundle miss the cache and download again.
    /// </summary>
    private string[] hashBundle = {
        "a339f3a2be85e9b4fa771bc2ff9a95c2",
        "1fb857827787415b03bc63d19bf088ce",
        "8f28245e9dc529b131931381ba6f4c30",
        "9d94ecb68c0e667df5aa0ed33c7b9738"
    };
    /// <summary>
    /// Set by LoadAssetBundleCoroutine on any failure, checked by LoadAllAsset after each bundle,
    /// and cleared at the start of every run.
    /// </summary>
    private bool networkError;
    // Start is called before the first frame update
    void Start()
    {
        // Keeps this manager and its loaded bundles alive after the Login scene replaces the
        // current one.
        DontDestroyOnLoad(gameObject);
        StartCoroutine(LoadAllAsset());
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    /// <summary>
    /// Reruns every bundle from index 0; bundles already loaded are skipped only on the cache-hit
    /// path, which checks the fields for null.
    /// </summary>
    public void Retry()
    {
        _dialogErrorConnect.SetActive(false);
        StartCoroutine(LoadAllAsset());
    }
    IEnumerator LoadAllAsset()
    {
        networkError = false;
        for (int i = 0; i < countAssetBundle; i++)
        {
            // For i = 0 this adds "&platform=MacOS&path=Texture/ui&filename=ui" to the fixed base
            // URL.
            string uri = "https://gameserver.example/SaveDataUser.php?AssetBundle=1" + "&" + "platform=" + platform + "&" + "path=" + assetBundleLink[i] + "&" + "filename=" + fileName[i];

            // Yielding the nested coroutine waits for it to finish, so bundles load one at a time;
            // the AsyncResult passed in is not read here.
            yield return StartCoroutine(LoadAssetBundleCoroutine(uri, new AsyncResult(), i));
            if (networkError)
            {
                break;
            }
        }
        // Login is only loaded after all four bundles finish without an error, and typeOfLoading
        // is set to 0 before the scene changes.
        if (!networkError)
        {
            _loadingController.typeOfLoading = 0;
            SceneManager.LoadScene("Login");
        }
    }

    /// <summary>
    /// Runs GetAssetBundles with the same arguments and waits for it to finish.
    /// </summary>
    IEnumerator GetAssetBundleNew(string _platform, string path, string filename, int type)
    {
        yield return StartCoroutine(GetAssetBundles(_platform, path, filename, type));
    }
    protected IEnumerator GetAssetBundles(string _platform, string path, string filename, int type)
    {
        long fileSize = 0;
        // HEAD request to the same URL shape that LoadAllAsset builds.
        using (UnityWebRequest headRequest = UnityWebRequest.Head("https://gameserver.example/SaveDataUser.php?AssetBundle=1" + "&" + "platform=" + _platform + "&" + "path=" + path + "&" + "filename=" + filename))
        {
            yield return headRequest.SendWebRequest();

            // fileSize stays 0 when the status is not 200 or the header is missing or not numeric;
            // it is only logged, at the end.
            if (headRequest.responseCode == 200)
            {
                string responseHeader = headRequest.GetResponseHeader("CONTENT-LENGTH");
                long.TryParse(responseHeader, out fileSize);
            }
            // type picks the bundle field, as the index does in LoadAssetBundleCoroutine; case 3
            // also tells the loading controller to run.
            switch (type)
            {
                case 0:
                    _textureAssetBundle = DownloadHandlerAssetBundle.GetContent(headRequest);
                    maxAssetBundle[0] = 1;
                    break;
                case 1:
                    _prefabBundle = DownloadHandlerAssetBundle.GetContent(headRequest);
                    maxAssetBundle[1] = 1;
                    break;
                case 2:
                    _spinePlayerBundle = DownloadHandlerAssetBundle.GetContent(headRequest);
                    maxAssetBundle[2] = 1;
                    //Load skeleton 
                    StartCoroutine(LoadSkeletonBundle());
                    StartCoroutine(ConvertSkeleton());
                    break;
                case 3:
                    _soundBundle = DownloadHandlerAssetBundle.GetContent(headRequest);
                    maxAssetBundle[3] = 1;
                    var m_dynObj = _soundBundle.LoadAsset("dynamicsoundgroupcreator");
                    Instantiate(m_dynObj, Vector3.zero, Quaternion.identity);
                    _loadingController.RunLoading();
                    break;
                default:
                    break;
            }
        }
        Debug.Log(fileSize);
        PlayerPrefsX.SetIntArray("CacheBundle", maxAssetBundle);
    }

    /// <summary>
    /// Downloads the bundle through the cache with version 0, waiting first until the cache system
    /// is ready.
    /// </summary>
    IEnumerator GetAssetBundle(string link, int type)
    {
        while (!Caching.ready)
        {
            yield return null;
        }
        WWW www = WWW.LoadFromCacheOrDownload(link, 0);
        while (!www.isDone)
        {
            yield return null;
        }
        // On an error it shows the dialog but does not set networkError, so LoadAllAsset is not
        // told about it.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            _dialogErrorConnect.SetActive(true);
            yield return null;
        }
        else
        {
            // Same mapping of type to field as the other loaders; case 0 also starts filling the
            // map skeletons from the texture bundle.
            switch (type)
            {
                case 0:
                    _textureAssetBundle = www.assetBundle;
                    maxAssetBundle[0] = 1;
                    StartCoroutine(ConvertMapSkeleton());
                    break;
                case 1:
                    _prefabBundle = www.assetBundle;
                    maxAssetBundle[1] = 1;
                    break;
                case 2:
                    _spinePlayerBundle = www.assetBundle;
                    maxAssetBundle[2] = 1;
                    //Load skeleton 
                    StartCoroutine(LoadSkeletonBundle());
                    StartCoroutine(ConvertSkeleton());
                    break;
                case 3:
                    _soundBundle = www.assetBundle;
                    maxAssetBundle[3] = 1;
                    var m_dynObj = _soundBundle.LoadAsset("DynamicSoundGroupCreator");
                    Instantiate(m_dynObj, Vector3.zero, Quaternion.identity);
                    _loadingController.RunLoading();
                    break;
            }
            PlayerPrefsX.SetIntArray("CacheBundle", maxAssetBundle);
        }
    }

    /// <summary>
    /// Example: an asset named "archer_SkeletonData" gets "archer_Atlas" as its atlas and "archer"
    /// as its JSON. A name with no underscore makes IndexOf return -1, and Substring then throws.
    /// All work happens in one frame before the single yield.
    /// </summary>
    IEnumerator LoadSkeletonBundle()
    {
        for (int i = 0; i < _skeLoadBundles.Length; i++)
        {
            _skeLoadBundles[i].atlasAssets = new AtlasAsset[] { _spinePlayerBundle.LoadAsset<AtlasAsset>(_skeLoadBundles[i].name.Substring(0, _skeLoadBundles[i].name.IndexOf('_')) + "_Atlas") };
            _skeLoadBundles[i].skeletonJSON = _spinePlayerBundle.LoadAsset<TextAsset>(_skeLoadBundles[i].name.Substring(0, _skeLoadBundles[i].name.IndexOf('_')));
        }
        yield return null;
    }

    /// <summary>
    /// Uses nameConvert[i] for the lookup, so "Tank_SkeletonData" loads "Tank_Atlas" and "Tank"
    /// into convertSkeleton[i].
    /// </summary>
    IEnumerator ConvertSkeleton()
    {
        for (int i = 0; i < convertSkeleton.Length; i++)
        {
            convertSkeleton[i].atlasAssets = new AtlasAsset[] { _spinePlayerBundle.LoadAsset<AtlasAsset>(nameConvert[i].Substring(0, nameConvert[i].IndexOf('_')) + "_Atlas") };
            convertSkeleton[i].skeletonJSON = _spinePlayerBundle.LoadAsset<TextAsset>(nameConvert[i].Substring(0, nameConvert[i].IndexOf('_')));
        }
        yield return null;
    }
    /// <summary>
    /// Same prefix rule as LoadSkeletonBundle, but it reads from the texture bundle, so it only
    /// runs after index 0 has loaded.
    /// </summary>
    IEnumerator ConvertMapSkeleton()
    {
        for (int i = 0; i < convertMapSkeleton.Length; i++)
        {
            Debug.Log(convertMapSkeleton[i].name);
            convertMapSkeleton[i].atlasAssets = new AtlasAsset[] { _textureAssetBundle.LoadAsset<AtlasAsset>(convertMapSkeleton[i].name.Substring(0, convertMapSkeleton[i].name.IndexOf('_')) + "_Atlas") };
            convertMapSkeleton[i].skeletonJSON = _textureAssetBundle.LoadAsset<TextAsset>(convertMapSkeleton[i].name.Substring(0, convertMapSkeleton[i].name.IndexOf('_')));
        }
        yield return null;
    }
    /// <summary>
    /// Takes one of two paths: if this URL and hash pair is already in Unity's cache it loads from
    /// there, otherwise it reads the file size with a HEAD request and downloads the bundle while
    /// reporting progress.
    /// </summary>
    IEnumerator LoadAssetBundleCoroutine(string url, AsyncResult result, int indexAssetBundle)
    {
        Debug.Log(url);
        if (Caching.IsVersionCached(url, Hash128.Parse(hashBundle[indexAssetBundle])))
        {
            Debug.Log("a");
            while (!Caching.ready)
            {
                yield return null;
            }
            // With a matching hash already cached, this returns the stored copy without
            // downloading; the 0 means no CRC check.
            WWW www = WWW.LoadFromCacheOrDownload(url, Hash128.Parse(hashBundle[indexAssetBundle]), 0);
            while (!www.isDone)
            {
                yield return null;
            }
            // Sets networkError so LoadAllAsset stops; on this path the AsyncResult is left
            // untouched.
            if (!string.IsNullOrEmpty(www.error))
            {
                networkError = true;
                Debug.Log(www.error);
                _dialogErrorConnect.SetActive(true);
                yield return null;
            }
            else
            {
                switch (indexAssetBundle)
                {
                    case 0:
                        // The null checks keep a bundle loaded in an earlier run, such as before
                        // Retry, and skip its follow-up loading.
                        if (_textureAssetBundle == null)
                        {
                            _textureAssetBundle = www.assetBundle;
                            maxAssetBundle[0] = 1;
                            StartCoroutine(ConvertMapSkeleton());
                        }
                        break;
                    case 1:
                        if (_prefabBundle == null)
                        {
                            _prefabBundle = www.assetBundle;
                            maxAssetBundle[1] = 1;
                        }
                        break;
                    case 2:
                        if (_spinePlayerBundle == null)
                        {
                            _spinePlayerBundle = www.assetBundle;
                            maxAssetBundle[2] = 1;
                            //Load skeleton 
                            StartCoroutine(LoadSkeletonBundle());
                            StartCoroutine(ConvertSkeleton());
                        }
                        break;
                    case 3:
                        if (_soundBundle == null)
                        {
                            _soundBundle = www.assetBundle;
                            maxAssetBundle[3] = 1;
                            var m_dynObj = _soundBundle.LoadAsset("DynamicSoundGroupCreator");

                            // Skips instantiation when the sound bundle has no asset with that
                            // name.
                            if (m_dynObj != null)
                            {
                                Instantiate(m_dynObj, Vector3.zero, Quaternion.identity);
                            }
                        }
                        break;
                }
            }
            // Runs on both success and error after the bundle has been taken.
            www.Dispose();
        }
        else
        {
            long filesizes = 0;
            UnityWebRequest request = new UnityWebRequest();
            AsyncOperation operation = new AsyncOperation();
            #region FileSize
            // The request created above is disposed at once and replaced with a HEAD request, used
            // only to read Content-Length.
            request.Dispose();
            request = UnityWebRequest.Head(url);
            operation = request.SendWebRequest();
            while (!operation.isDone)
            {
                yield return null;
            }
            // A network failure or any status other than 200 marks the run as failed, shows the
            // dialog, stores the error in result and ends this coroutine.
            if (request.isNetworkError)
            {
                networkError = true;
                _dialogErrorConnect.SetActive(true);
                result.Done = true;
                result.Error = new System.Exception(request.error);
                request.Dispose();
                yield break;
            }

            if (request.responseCode != 200)
            {
                networkError = true;
                _dialogErrorConnect.SetActive(true);
                result.Done = true;
                result.Error = new System.Exception(request.url + ", HTTP " + request.responseCode);
                request.Dispose();
                yield break;
            }
            string responseHeader = request.GetResponseHeader("CONTENT-LENGTH");
            // filesizes stays 0 if the header is missing; totalSize is then 0 too, and the
            // progress division below gives NaN.
            long.TryParse(responseHeader, out filesizes);
            request.Dispose();
            #endregion

            long totalSize = 0;
            #region CoreDownload
            //Use Caching
            request = UnityWebRequestAssetBundle.GetAssetBundle(url, Hash128.Parse(hashBundle[indexAssetBundle]), 0);
            // The hash is passed as the version, so a successful download is cached and the next
            // launch takes the first path.
            operation = request.SendWebRequest();
            totalSize += filesizes;

            // Polls once per frame. isDone is read before progress is computed, so the last frame
            // still reports progress before the break. Example: filesizes 2,000,000 and progress
            // 0.5 give loadedSize 1,000,000 and Progress 0.5.
            while (true)
            {
                bool done = operation.isDone;
                long loadedSize = 0;
                loadedSize += (long)(filesizes * operation.progress);
                result.Progress = (float)loadedSize / (float)totalSize;
                // Progress and text update only while this version is not yet cached; index 1
                // shows "Patch:2/4".
                if (!Caching.IsVersionCached(url, Hash128.Parse(hashBundle[indexAssetBundle])))
                {
                    _loadingController.SetProgressLoading(result.Progress, totalSize);
                    _textPatch.text = "Patch:" + (indexAssetBundle + 1) + "/" + countAssetBundle;
                }
                if (done)
                {
                    break;
                }
                yield return null;
            }
            var requestDone = request;
            // Same failure handling as the HEAD request, now also covering HTTP error statuses.
            if (requestDone.isNetworkError || requestDone.isHttpError)
            {
                networkError = true;
                _dialogErrorConnect.SetActive(true);
                result.Done = true;
                result.Error = new System.Exception(requestDone.error);
                requestDone.Dispose();
                yield break;
            }
            // Unlike the cache-hit path, this assigns each field without checking for an earlier
            // bundle.
            switch (indexAssetBundle)
            {
                case 0:
                    _textureAssetBundle = DownloadHandlerAssetBundle.GetContent(requestDone);
                    maxAssetBundle[0] = 1;
                    StartCoroutine(ConvertMapSkeleton());
                    break;
                case 1:
                    _prefabBundle = DownloadHandlerAssetBundle.GetContent(requestDone);
                    maxAssetBundle[1] = 1;
                    break;
                case 2:
                    _spinePlayerBundle = DownloadHandlerAssetBundle.GetContent(requestDone);
                    maxAssetBundle[2] = 1;
                    //Load skeleton 
                    StartCoroutine(LoadSkeletonBundle());
                    StartCoroutine(ConvertSkeleton());
                    break;
                case 3:
                    _soundBundle = DownloadHandlerAssetBundle.GetContent(requestDone);
                    maxAssetBundle[3] = 1;
                    var m_dynObj = _soundBundle.LoadAsset("DynamicSoundGroupCreator");
                    if (m_dynObj != null)
                    {
                        Instantiate(m_dynObj, Vector3.zero, Quaternion.identity);
                    }
                    break;
            }
            // Disposed only after GetContent has taken the bundle out of the request.
            requestDone.Dispose();
            #endregion
        }

    }
}
