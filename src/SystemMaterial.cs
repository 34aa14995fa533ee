/*
 * Builds a grid of owned materials by placing one MaterialShow instance into each filled slot of
 * posBg, and rebuilds it every time the object is enabled. Slots are filled in order: upgrade
 * materials, then condition materials, then craft materials. Each group is tagged with
 * typeMaterial 1, 2 or 0 and given its count from the matching GameManager array. The field count
 * is the shared next-slot cursor; DeleteChild resets it and SetChild advances it. Clicks come back
 * through ShowInfo and are forwarded to SystemCraftAndUpgrade.
 */
using UnityEngine;

public class SystemMaterial : MonoBehaviour
{
    public Transform[] posBg;
    public GameObject _Material;
    /// <summary>
    /// Next free index in posBg. SetChild needs posBg to have at least as many slots as there are
    /// material kinds with a nonzero count.
    /// </summary>
    int count;
    public SystemCraftAndUpgrade _systemCraftAndUpgrade;

    void OnEnable()
    {
        DeleteChild();
        InstanceMaterialUpgrade();
        InstanceMaterialCondition();
        InstanceMaterialCraft();
    }

    /// <summary>
    /// Resets the cursor and removes the first child of each slot. Destroy only takes effect at the
    /// end of the frame, so the new instances are parented in the meantime.
    /// </summary>
    void DeleteChild()
    {
        count = 0;
        for (int i = 0; i < posBg.Length; i++)
        {

            if (posBg[i].childCount > 0)
            {
                Destroy(posBg[i].GetChild(0).gameObject);
            }

        }
    }

    void InstanceMaterialUpgrade()
    {
        for (int i = 0; i < GameManager.MaterialUpgrade.Length; i++)
        {

            // Only kinds with a positive count get a slot, so the grid has no gaps.
            if (GameManager.MaterialUpgrade[i] > 0)
            {
                GameObject _mat = Instantiate(_Material) as GameObject;
                _mat.GetComponent<MaterialShow>().type = i;
                _mat.GetComponent<MaterialShow>().typeMaterial = 1;
                _mat.GetComponent<MaterialShow>()._Number = GameManager.MaterialUpgrade[i];
                SetChild(_mat);
            }

        }
    }

    void InstanceMaterialCraft()
    {
        for (int i = 0; i < GameManager.NumberMaterial.Length; i++)
        {
            if (GameManager.NumberMaterial[i] > 0)
            {

                GameObject _mat = Instantiate(_Material) as GameObject;
                _mat.GetComponent<MaterialShow>().type = i;
                _mat.GetComponent<MaterialShow>().typeMaterial = 0;
                _mat.GetComponent<MaterialShow>()._Number = GameManager.NumberMaterial[i];
                SetChild(_mat);
            }

        }
    }

    void InstanceMaterialCondition()
    {
        for (int i = 0; i < GameManager.MaterialCondition.Length; i++)
        {

            if (GameManager.MaterialCondition[i] > 0)
            {
                GameObject _mat = Instantiate(_Material) as GameObject;
                _mat.GetComponent<MaterialShow>().type = i;
                _mat.GetComponent<MaterialShow>().typeMaterial = 2;
                _mat.GetComponent<MaterialShow>()._Number = GameManager.MaterialCondition[i];
                SetChild(_mat);
            }
        }
    }

    /// <summary>
    /// Parents the instance to the next free slot and resets its local scale and position to fit
    /// that slot. It also links the instance back to this component so the instance can call
    /// ShowInfo.
    /// </summary>
    public void SetChild(GameObject _mat)
    {
        _mat.GetComponent<MaterialShow>()._systemMat = GetComponent<SystemMaterial>();
        _mat.transform.SetParent(posBg[count]);
        _mat.transform.localScale = Vector3.one;
        _mat.transform.localPosition = Vector3.zero;
        count++;
    }

    /// <summary>
    /// Passes the material's group (0, 1 or 2) and its index within that group on to
    /// SystemCraftAndUpgrade.ShowInfoMateral.
    /// </summary>
    public void ShowInfo(int _typeMaterial, int _type)
    {
        _systemCraftAndUpgrade.ShowInfoMateral(_typeMaterial, _type);
    }

}
