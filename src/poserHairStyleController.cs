/*
 * Holds a hair model's renderer and its optional physical bone setup. ChangeMaterial recolors the
 * hair with one of the manager's prop materials while keeping the hair's own texture. InitPhysics
 * links the hair bones to the model's colliders and to the floor, and collects the model's
 * colliders only once per model.
 */
using UnityEngine;
using TheNext;

public class poserHairStyleController : MonoBehaviour
{
    public PhysicalBoneManager physicalManager;
    public PhysicalBone physicalBone;
    public Renderer myRenderer;
    public int materialIndex;
    public Texture myTexture;

    public bool isPhysicsOn = true;

    // Use this for initialization
    void Start()
    {

    }

    public void ChangeMaterial(int _index)
    {
        // The texture is set on the renderer's own material instance, so the shared prop material
        // keeps its texture; a null myTexture clears it.
        myRenderer.material = poserMainManager.instance.GetPropMaterial(_index);
        if (myTexture != null)
        {
            myRenderer.material.mainTexture = myTexture;
        }
        else
        {
            myRenderer.material.mainTexture = null;
        }
        materialIndex = _index;
    }

    public bool bHasPhysicsHair()
    {
        if (physicalManager != null)
        {
            return true;
        }
        return false;
    }

    public void TogglePhysics( bool _bOn )
    {
        if (physicalManager == null)
        {
            return;
        }
        physicalManager.enabled = _bOn;
    }

    public void InitPhysics(poserModelController modelData)
    {
        if ( physicalManager == null)
        {
            return;
        }
        if (physicalBone == null)
        {
            return;
        }

        // The model's collider list is filled once and then reused by any later hair on the same
        // model.
        if (!modelData.isInitPhysicalCollider)
        {
            FindAllCollider(modelData, modelData.gameObject);
            modelData.isInitPhysicalCollider = true;
        }

        for (int i = 0; i < modelData.myPhysicalBoneCollider.Count; i++)
        {
            physicalBone.localColliders.Add(modelData.myPhysicalBoneCollider[i]);
        }

        physicalManager.addGlobalCollider(poserMainManager.instance.floorObject.GetComponent<PhysicalBoneCollider>());

        // Physics starts enabled or disabled according to the model's hair physics setting.
        physicalManager.enabled = modelData.GetHairPhysicsToggle();
    }

    public void FindAllCollider(poserModelController modelData, GameObject _parent)
    {
        if (_parent.transform.childCount <= 0)
        {
            return;
        }
        // Searches all descendants depth-first; the collider on _parent itself is not collected.
        for (int i = 0; i < _parent.transform.childCount; i++)
        {
            PhysicalBoneCollider myPhysicalBoneCollider = _parent.transform.GetChild(i).GetComponent<PhysicalBoneCollider>();
            if (myPhysicalBoneCollider != null)
            {
                modelData.myPhysicalBoneCollider.Add(myPhysicalBoneCollider);
            }
            FindAllCollider(modelData, _parent.transform.GetChild(i).gameObject);
        }
    }
}
