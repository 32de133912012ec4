using Dorvario;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Manages loading a Camera3DModel through the asset management platform.
/// </summary>
public class Camera3DModelLoader : MonoBehaviour
{
    #region Events

    public event Action<ModelInfos> OnModelLoaded;
    public event Action OnModelDestroyed;

    #endregion Events

    #region Getters

    public GameObject LoadedModel
    {
        get;
        private set;
    }

    public ModelInfos LoadedModelInfos
    {
        get;
        private set;
    }

    public bool IsSwitchingModel
    {
        get;
        private set;
    }

    public bool IsDestroyingModel
    {
        get;
        private set;
    }

    #endregion Getters

    #region Member Variables

    public Transform ModelParent;

    // if CharacterName is not empty, the model would be loaded from the package
    // if Character name is empty, the model would be loaded from ModelPrefab
    private GameObject ModelPrefab;

    public ParticleSystem SpawnParticle;
    public ParticleSystem DestroyParticle;

    #endregion Member Variables

    #region Virtual Methods

    /// <summary>
    /// Launch the load process. Shouldn't really be called manually, but marked virtual anyway.
    /// </summary>
    /// <param name="characterName">(Package name) of the model to load</param>
    protected virtual void LaunchLoadModelProcess(string characterName)
    {
        StartCoroutine(LoadModel(characterName));
    }

    #endregion Virtual Methods

    #region Paths

    public static string GetModelPath(string modelName)
    {
        // For example, "Foo" gives "CameraModels/Foo/Model".
        string modelPath = "CameraModels/" + modelName + "/Model";
        return modelPath;
    }

    #endregion Paths

    #region Swap Model

    protected virtual IEnumerator SwapModel_IE(string newCharacterName)
    {
        IsSwitchingModel = true;

        // Destroy the current model.
        yield return StartCoroutine(DestroyModel_IE());

        // Create the new model
        yield return StartCoroutine(LoadModel(newCharacterName));

        IsSwitchingModel = false;
    }

    public void SwapModel(string newCharacterName)
    {
        // Swapping by name is ignored while a swap is already running.
        if (!IsSwitchingModel)
        {
            StartCoroutine(SwapModel_IE(newCharacterName));
        }
    }

    /// <summary>
    /// Swapping by prefab is ignored too while a swap is running. The empty name sends LoadModel
    /// down the prefab branch.
    /// </summary>
    public void SwapModel(GameObject modelPrefab)
    {
        if (!IsSwitchingModel)
        {
            ModelPrefab = modelPrefab;
            StartCoroutine(SwapModel_IE(string.Empty));
        }
    }

    #endregion Swap Model

    #region Destroy Model

    public void DestroyModel()
    {
        StartCoroutine(DestroyModel_IE());
    }

    private IEnumerator DestroyModel_IE()
    {
        IsDestroyingModel = true;

        // If a model was loaded, clean it up.
        if (LoadedModel != null)
        {
            ParticleSystem particle = null;
            if (LoadedModelInfos.DestroyParticle != null)
            {
                particle = LoadedModelInfos.DestroyParticle;
            }
            else
            {
                // The loader's shared destroy particle is moved to the model, because unlike a
                // model-owned one it is not attached to it.
                particle = DestroyParticle;
                if (particle != null)
                {
                    particle.transform.position = LoadedModel.transform.position;
                }
            }

            if (particle != null)
            {
                particle.Play();

                // A short delay lets the effect appear before the model is hidden behind it.
                yield return new WaitForSeconds(0.1f);

                // Hide model
                LoadedModelInfos.Animator.gameObject.SetActive(false);
                if (LoadedModelInfos.ShadowObj != null)
                {
                    LoadedModelInfos.ShadowObj.SetActive(false);
                }

                // Both checks are needed so the wait ends when the system stops or when it runs
                // out of live particles.
                while (particle.isPlaying && particle.IsAlive())
                {
                    yield return null;
                }
            }

            // And clean it up.
            Destroy(LoadedModel);
            // Both references are cleared, so HasModel turns false before OnModelDestroyed runs.
            LoadedModel = null;
            LoadedModelInfos = null;

            if (OnModelDestroyed != null)
            {
                OnModelDestroyed();
            }
        }

        IsDestroyingModel = false;
    }

    #endregion Destroy Model

    #region Load Package Model

    protected virtual IEnumerator LoadModel(string characterName)
    {
        // Loading interactive model from Asset.
        if (!string.IsNullOrEmpty(characterName))
        {
            string modelPath = GetModelPath(characterName);

            {
                AsyncOperation loadOperation = AssetLoader.LoadAssetAsync<GameObject>(modelPath);
                yield return loadOperation;

                LoadedModel = AssetLoader.CloneAssetFromAsyncOp<GameObject>(loadOperation);
            }
        }
        // Won't load from Assets, instead use an existing prefab (Set by MultiModelManager).
        else if (ModelPrefab != null)
        {
            // The prefab branch runs only for an empty name. If both the name and the prefab are
            // empty, LoadedModel keeps its previous value.
            LoadedModel = Instantiate(ModelPrefab);
        }

        if (LoadedModel != null)
        {
            LoadedModel.transform.parent = ModelParent;
            LoadedModel.transform.localPosition = Vector3.zero;
            LoadedModel.transform.localScale = Vector3.one;
            LoadedModel.transform.localRotation = Quaternion.identity;

            // Cache.
            LoadedModelInfos = LoadedModel.GetComponent<ModelInfos>();

            // Let everyone know the model has loaded, even if it was loaded from a prefab.
            if (OnModelLoaded != null)
            {
                OnModelLoaded(LoadedModelInfos);
            }

            // Wait a frame before playing particles so it shows.
            yield return null;

            // Spawn particles for the loaded model.
            if (LoadedModelInfos.SpawnParticle != null)
            {
                LoadedModelInfos.SpawnParticle.Play();
            }
            else if (SpawnParticle != null)
            {
                SpawnParticle.transform.position = LoadedModel.transform.position;
                SpawnParticle.Play();
            }

            SoundMaster.PlaySound(Constants.SE_CameraModelSpawn);
        }
    }

    #endregion Load Package Model
}
