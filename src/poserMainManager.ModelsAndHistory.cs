/*
 * Creates poser models, swaps an existing model for a new model type or dress, and turns each edit
 * into a poserWorkHistoryData record that it passes to AddWork. The swaps share one pattern. A new
 * prefab is loaded and given the old model's transform, uniqueID and appearance. Then the old
 * controller is removed from myLoadedModelList, told RemoveMe and destroyed, and the new
 * controller is added. Selection (curSelectedModel), the cursor and the UI selector are moved onto
 * the new object. The _Undo setters reapply a value to the model found by uniqueID without
 * recording history. The AddWork_ helpers only fill records, and several of them skip unchanged
 * values. UniqueSeed, myLoadedModelList, curSelectedModel and the prevHair, prevGlasses and
 * prevHairAcce fields are shared with the rest of the class.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class poserMainManager : MonoBehaviour
{
    // Load Model

    public GameObject LoadNewModel(int _modelIndex,bool _bForceUnique = false, int _uniqueID = 0, int _startPose = 0, int _dressID = 1)
    {
        // UniqueSeed advances only for unforced calls; a forced ID comes straight from the caller
        // and leaves the seed alone. Example: with the seed at 5, an unforced call sets it to 6
        // and the model gets ID 6, while a forced call with ID 3 leaves the seed at 5 and gives
        // the model ID 3.
        if (!_bForceUnique)
        {
            UniqueSeed++;
        }

        int myUniqueID = UniqueSeed;
        if (_bForceUnique)
        {
            myUniqueID = _uniqueID;
        }
        GameObject NewObj;
        // Only _dressID 0 loads the prefab with false; every other value, including the default 1,
        // loads it with true.
        if (_dressID == 0)
        {
            NewObj = LoadModelPrefab(_modelIndex, false);
        }
        else
        {
            NewObj = LoadModelPrefab(_modelIndex, true);
        }
        // A new model always starts at the origin with unit scale. SetID is given a fixed third
        // argument of 1, and EquipedDressID is set to _dressID a few lines below.
        NewObj.transform.position = Vector3.zero;
        NewObj.transform.localScale = Vector3.one;
        NewObj.GetComponent<poserModelController>().SetID(_modelIndex, myUniqueID, 1);
        NewObj.GetComponent<poserModelController>().SetMaterial(0);
        NewObj.GetComponent<poserModelController>().ChangeVisibleMode(curModelVisibleMode);
        NewObj.GetComponent<poserModelController>().RefreshHighlightMesh();
        // Both eyes start at the same position value, 4.
        NewObj.GetComponent<poserModelController>().leftEye.myEyePosition = 4;
        NewObj.GetComponent<poserModelController>().rightEye.myEyePosition = 4;
        NewObj.GetComponent<poserModelController>().EquipedDressID = _dressID;

        // The controller is tracked in the loaded list and gets a selector icon in category 0
        // keyed by its uniqueID.
        myLoadedModelList.Add(NewObj.GetComponent<poserModelController>());
        myModels_UISelector.AddIcon(0, _modelIndex, myUniqueID);

        // Only the first loaded model is selected automatically; loading later models leaves the
        // current selection as it is.
        if (myLoadedModelList.Count == 1)
        {
            curSelectedModel = myLoadedModelList[0];
            SetSelectModel(myUniqueID, true, false);
        }

        // The load record is written before any start pose is applied. With a start pose, two
        // records follow in order: the load, then the preset change.
        AddWork_NewModel(myUniqueID,_modelIndex);

        // Add Work History ( Select Start Pose )
        if (_startPose != 0)
        {
            // _startPose is 1-based: 0 means no start pose, and n picks myChildrenPose[n - 1] in
            // the category GetModelStartPoseIndex returns for this model. Example: _startPose 3
            // uses child index 2.
            int startPoseCategory = GetModelStartPoseIndex(_modelIndex);
            poserModelSaveData prevData;

            // The state is snapshotted before CopyModelPreset runs so the history record holds
            // both sides; AddWork_PresetChange reads the after state from the controller itself.
            NewObj.GetComponent<poserModelController>().FillModelData(out prevData);
            NewObj.GetComponent<poserModelController>().CopyModelPreset(StartPoseCategory[startPoseCategory].GetComponent<poserBodyPresetGorupController>().myChildrenPose[_startPose - 1].GetComponent<RenewalPoserPresetController>(), false, false);

            AddWork_PresetChange(myUniqueID, prevData, NewObj.GetComponent<poserModelController>());
        }

        return NewObj;
    }

    public void OnClickDeleteModel()
    {
        // Nothing is deleted here. The current model or prop is marked as selected and a
        // confirmation popup opens, id 2 for models and 9 for props. With no model selected a
        // toast is shown instead; with no prop selected nothing happens.
        if (myModels_UISelector.GetSelectedCategory() == (int)TabEnum.ModelTab)
        {
            if (curSelectedModel != null)
            {
                curSelectedModel.SelectAll(true);
                popupManager.InitPopup(2, GetXmlString(4), GetXmlString(13), 0);
            }
            else
            {
                toastMessageController.SetText(string.Empty, GetXmlString(2), 2f);
            }
        }
        else if (myModels_UISelector.GetSelectedCategory() == (int)TabEnum.PropTab)
        {
            if (curSelectedProp != null)
            {
                curSelectedProp.SetSelect(true);
                popupManager.InitPopup(9, GetXmlString(4), GetXmlString(174), 0);
            }
        }
    }

    /// <summary>
    /// These _Undo setters look the model up by uniqueID and apply the index directly, adding no
    /// history record.
    /// </summary>
    private void SetShoe_Undo(int _uniqueID, int _newIndex)
    {
        poserModelController myModel = GetModelController(_uniqueID);
        myModel.SetChangeShoe(_newIndex);
    }


    private void SetHairProp_Undo(int _uniqueID, int _newIndex)
    {
        poserModelController myModel = GetModelController(_uniqueID);
        myModel.SetHairProp(_newIndex);
    }

    private void SetGlassesProp_Undo(int _uniqueID, int _newIndex)
    {
        poserModelController myModel = GetModelController(_uniqueID);
        myModel.SetGlassesProp(_newIndex);
    }

    private void SetHairAcce_Undo(int _uniqueID, int _newIndex)
    {
        poserModelController myModel = GetModelController(_uniqueID);
        myModel.SetHairAcceProp(_newIndex);
    }

    private void SetHandPose_Undo(int _uniqueID, int _handSide, int _handIndex)
    {
        poserModelController myModel = GetModelController(_uniqueID);

        // An unknown uniqueID returns silently.
        if (myModel == null)
        {
            return;
        }

        // Left
        if (_handSide == 0)
        {
            // _handSide 0 sets the left hand and any other value the right, the same convention
            // AddWork_ChangeHand uses.
            myModel.SetHandPresetLeft(_handIndex);
        }
        else
        {
            myModel.SetHandPresetRight(_handIndex);
        }

    }

    public void SetMirrorModel(int _uniqueID, bool _bAddWorkHistory)
    {
        // Returns without action when no model has this uniqueID.
        poserModelController myModel = GetModelController(_uniqueID);
        if (myModel == null)
        {
            return;
        }

        myModel.SetMirrorPose();
        // The joint controller's stored previous pose is refreshed for this model after the mirror
        // is applied.
        mainJointController.RefreshPrevPose(_uniqueID);
        // History is optional so a caller replaying a record can mirror without adding a new one.
        if (_bAddWorkHistory)
        {
            AddWork_ModelMirror(_uniqueID);
        }

    }

    public void SetHandPoseMirror(int pivotHand)
    {
        int pivotPose = 0;
        // If both hands already share a pose, nothing changes and no history is written.
        if (curSelectedModel.curLeftHandPose == curSelectedModel.curRightHandPose)
            return;

        // copy Left Hand Pose To Right
        if (pivotHand == 0)
        {
            // pivotHand 0 copies the left pose onto the right hand and records side 1 with the
            // right hand's previous pose; any other value copies right onto left and records side
            // 0.
            pivotPose = this.curSelectedModel.curLeftHandPose;
            int prevTargetPose = this.curSelectedModel.curRightHandPose;
            curSelectedModel.SetHandPresetRight(pivotPose);
            AddWork_ChangeHand(curSelectedModel.uniqueID, 1, prevTargetPose, this.curSelectedModel.curRightHandPose);
        }
        else // vice versa
        {
            pivotPose = this.curSelectedModel.curRightHandPose;
            int prevTargetPose = this.curSelectedModel.curLeftHandPose;
            curSelectedModel.SetHandPresetLeft(pivotPose);
            AddWork_ChangeHand(curSelectedModel.uniqueID, 0, prevTargetPose, this.curSelectedModel.curRightHandPose);
        }
    }


    public void ChangeModel_Undo(int _uniqueID, int newModelID, int _hair, int _glasses, int _hairAcce)
    {
        // Rebuilds the model under the same uniqueID as newModelID. Hair, glasses and hair
        // accessory come from the arguments rather than from the old model; everything else is
        // copied from the old model. No history is recorded.
        bool bSetSelect = false;
        poserModelController myModel = GetModelController(_uniqueID);
        if (myModel == curSelectedModel)
        {
            bSetSelect = true;
        }

        // The dress ID is carried over from the old model, and the joint controller's SetHideAll
        // runs before the old model is destroyed.
        GameObject NewObj = LoadModelPrefab(newModelID,myModel.EquipedDressID);
        mainJointController.SetHideAll();
        NewObj.transform.position = myModel.transform.position;
        NewObj.transform.localScale = myModel.transform.localScale;
        NewObj.transform.localRotation = myModel.transform.localRotation;

        poserModelController NewModelController = NewObj.GetComponent<poserModelController>();
        NewModelController.SetID(newModelID, _uniqueID, myModel.EquipedDressID);
        NewModelController.SetMaterial(myModel.materialIndex);
        NewModelController.ChangeVisibleMode(curModelVisibleMode);
        // CopyModelInfo runs with all three flags false here. Props, materials, eye direction and
        // material, and shoe and shoe material are then set one by one from the old model and the
        // arguments.
        NewModelController.CopyModelInfo(myModel,false,false, false);
        NewModelController.SetHairProp(_hair);
        NewModelController.SetGlassesProp(_glasses);
        NewModelController.SetHairAcceProp(_hairAcce);
        NewModelController.ChangeMaterialGlasses(myModel.materialIndex_Glasses);
        NewModelController.ChangeMaterialHairAcce(myModel.EquipHairAcceMaterial);
        NewModelController.SetEyeDirection(0, myModel.leftEye.myEyePosition);
        NewModelController.SetEyeDirection(1, myModel.rightEye.myEyePosition);
        NewModelController.ChangeMaterialEye(0, myModel.leftEye.myMaterial);
        NewModelController.ChangeMaterialEye(1, myModel.rightEye.myMaterial);
        NewModelController.SetChangeShoe(myModel.myShoeIndex);
        NewModelController.SetChangeShoeMaterial(myModel.myShoeMaterialIndex);

        // The selector icon keeps its uniqueID and only switches to the new model type.
        myModels_UISelector.RefreshModelType(_uniqueID, newModelID);

        // Removing the old entry before the new one is added keeps one controller per uniqueID in
        // myLoadedModelList when the selection lookup below runs.
        myLoadedModelList.Remove(myModel);
        myModel.RemoveMe();
        DestroyObject(myModel.gameObject);
        myModel = null;

        myLoadedModelList.Add(NewObj.GetComponent<poserModelController>());

        // The selection moves only if the replaced model was the selected one. The new selection
        // has its mover unlocked and receives the cursor.
        if (bSetSelect)
        {
            curSelectedModel = GetModelController(_uniqueID);
            curSelectedModel.gameObject.GetComponent<DigitalRubyShared.FingersPanRotateScaleScript>().isLockMover = false;
            cursorController.SetCursor(curSelectedModel.gameObject); ;
        }
    }

    public bool ChangeDress(int _UniqueID, int _dressID)
    {
        // The swap works on the model of the ID passed in; the selection follows it when it was selected.
        poserModelController oldModel = GetModelController(_UniqueID);
        bool bSetSelect = oldModel == curSelectedModel;
        int myUnique = oldModel.uniqueID;
        int originalModelID = oldModel.modelID;
        Vector3 myPosition = oldModel.transform.position;

        // The outgoing model's hair, glasses and hair accessory types are saved into the shared
        // prev* fields.
        prevHair = oldModel.EquipHairType;
        prevGlasses = oldModel.EquipAcceType;
        prevHairAcce = oldModel.EquipHairAcceType;

        mainJointController.SetHideAll();

        // The same model type is reloaded with the new dress. Setting EquipedDressID on the old
        // model first means SetID below passes _dressID to the new controller.
        GameObject NewObj = LoadModelPrefab(oldModel.modelID,_dressID);
        oldModel.EquipedDressID = _dressID;
        NewObj.transform.position = myPosition;
        NewObj.transform.localScale = Vector3.one;
        NewObj.GetComponent<poserModelController>().SetID(oldModel.modelID, myUnique, oldModel.EquipedDressID);
        // Unlike the model swaps, CopyModelInfo gets all three flags true here. Eye materials and
        // directions are read through the GetMaterialIndex and GetDirection accessors.
        NewObj.GetComponent<poserModelController>().CopyModelInfo(oldModel, true, true, true);
        NewObj.GetComponent<poserModelController>().SetMaterial(oldModel.materialIndex);
        NewObj.GetComponent<poserModelController>().ChangeMaterialEye(0, oldModel.leftEye.GetMaterialIndex());
        NewObj.GetComponent<poserModelController>().ChangeMaterialEye(1, oldModel.rightEye.GetMaterialIndex());
        NewObj.GetComponent<poserModelController>().SetEyeDirection(0, oldModel.leftEye.GetDirection());
        NewObj.GetComponent<poserModelController>().SetEyeDirection(1, oldModel.rightEye.GetDirection());
        NewObj.GetComponent<poserModelController>().ChangeVisibleMode(curModelVisibleMode);
        NewObj.GetComponent<poserModelController>().SetChangeShoe(oldModel.myShoeIndex);
        NewObj.GetComponent<poserModelController>().SetChangeShoeMaterial(oldModel.myShoeMaterialIndex);

        // Rotation is copied last, after all appearance setup.
        NewObj.transform.localRotation = oldModel.transform.localRotation;


        // The old model is destroyed; the new model takes the selection and the cursor when the old
        // model had them.
        myLoadedModelList.Remove(oldModel);
        oldModel.RemoveMe();
        DestroyObject(oldModel.gameObject);
        myLoadedModelList.Add(NewObj.GetComponent<poserModelController>());
        if (bSetSelect)
        {
            // The new controller is the last list entry because it was just added. The name tag is
            // refreshed only on this selected path.
            curSelectedModel = myLoadedModelList[myLoadedModelList.Count - 1];
            curSelectedModel.gameObject.GetComponent<DigitalRubyShared.FingersPanRotateScaleScript>().isLockMover = false;
            cursorController.SetCursor(curSelectedModel.gameObject); ;
            myModels_UISelector.RefreshNameTag();
        }

        // Returns false on its only path and adds no history record itself.
        return false;
    }

    public bool ChangeNewModel(int _modelIndex)
    {
        // With nothing selected it shows toast 1 if no models are loaded and toast 2 if some are,
        // then returns false without changing anything.
        if (curSelectedModel == null)
        {
            if (myLoadedModelList.Count == 0)
            {
                toastMessageController.SetText(string.Empty, GetXmlString(1), 2f);
            }
            else
            {
                toastMessageController.SetText(string.Empty, GetXmlString(2), 2f);
            }
            return false;
        }

        // Choosing the model type already shown gives a toast and a false result with no swap.
        if (_modelIndex == curSelectedModel.modelID)
        {
            toastMessageController.SetText(string.Empty, GetXmlString(14), 2f);
            return false;
        }

        // The ID, model type and position are captured now because curSelectedModel is cleared
        // once the old model is destroyed.
        int myUnique = curSelectedModel.uniqueID;
        int originalModelID = curSelectedModel.modelID;
        Vector3 myPosition = curSelectedModel.transform.position;

        // These prev* values go into AddWork_ChangeModel below so the record keeps the props the
        // old model wore.
        prevHair = curSelectedModel.EquipHairType;
        prevGlasses = curSelectedModel.EquipAcceType;
        prevHairAcce = curSelectedModel.EquipHairAcceType;

        mainJointController.SetHideAll();

        GameObject NewObj = LoadModelPrefab(_modelIndex, curSelectedModel.EquipedDressID);
        NewObj.transform.position = myPosition;
        NewObj.transform.localScale = Vector3.one;
        NewObj.transform.localRotation = curSelectedModel.transform.localRotation;
        NewObj.GetComponent<poserModelController>().SetID(_modelIndex, myUnique, curSelectedModel.EquipedDressID);
        NewObj.GetComponent<poserModelController>().SetMaterial(curSelectedModel.materialIndex);
        NewObj.GetComponent<poserModelController>().ChangeVisibleMode(curModelVisibleMode);
        // Here only the third CopyModelInfo flag is true.
        NewObj.GetComponent<poserModelController>().CopyModelInfo(curSelectedModel, false, false, true);
        NewObj.GetComponent<poserModelController>().SetEyeDirection(0, curSelectedModel.leftEye.myEyePosition);
        NewObj.GetComponent<poserModelController>().SetEyeDirection(1, curSelectedModel.rightEye.myEyePosition);
        NewObj.GetComponent<poserModelController>().ChangeMaterialEye(0, curSelectedModel.leftEye.myMaterial);
        NewObj.GetComponent<poserModelController>().ChangeMaterialEye(1, curSelectedModel.rightEye.myMaterial);
        NewObj.GetComponent<poserModelController>().SetChangeShoe(curSelectedModel.myShoeIndex);
        NewObj.GetComponent<poserModelController>().SetChangeShoeMaterial(curSelectedModel.myShoeMaterialIndex);

        // The cursor and selection are cleared while the old object is destroyed. The new model is
        // then always selected, unlike ChangeDress, which moves the selection only if the old
        // model held it.
        myLoadedModelList.Remove(curSelectedModel);
        curSelectedModel.RemoveMe();
        DestroyObject(curSelectedModel.gameObject);
        curSelectedModel = null;
        cursorController.SetCursor(null);

        myLoadedModelList.Add(NewObj.GetComponent<poserModelController>());
        curSelectedModel = myLoadedModelList[myLoadedModelList.Count - 1];
        curSelectedModel.gameObject.GetComponent<DigitalRubyShared.FingersPanRotateScaleScript>().isLockMover = false;

        myModels_UISelector.RefreshModelType(myUnique, _modelIndex);
        cursorController.SetCursor(curSelectedModel.gameObject); ;

        // The change record is written only on this successful path, after the swap is complete.
        AddWork_ChangeModel(myUnique, originalModelID, _modelIndex, prevHair, prevGlasses, prevHairAcce);

        return true;
    }
    // AddWork_Section

    private void AddWork_ChangeShoe(int _uniqueID, int _prevShoe, int _changedShoe)
    {
        // Each helper fills one record with a HistoryType and uniqueID plus before and after
        // values, then passes it to AddWork. Index changes use prevIntValue for the old index and
        // changedIntValue for the new one.
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.setShoeProp;
        myWork.uniqueID = _uniqueID;
        myWork.prevIntValue = _prevShoe;
        myWork.changedIntValue = _changedShoe;


        AddWork(myWork);
    }

    private void AddWork_ChangeHair(int _uniqueID, int _prevHair, int _changedHair)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.setHeadProp;
        myWork.uniqueID = _uniqueID;
        myWork.prevIntValue = _prevHair;
        myWork.changedIntValue = _changedHair;


        AddWork(myWork);
    }

    private void AddWork_ChangeGlasses(int _uniqueID, int _prevGlasses, int _changedGlasses)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.setGlassesProp;
        myWork.uniqueID = _uniqueID;
        myWork.prevIntValue = _prevGlasses;
        myWork.changedIntValue = _changedGlasses;


        AddWork(myWork);
    }

    private void AddWork_ChangeHairAcce(int _uniqueID, int _prevHairAcce, int _changedHairAcce)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.setHairAcceProp;
        myWork.uniqueID = _uniqueID;
        myWork.prevIntValue = _prevHairAcce;
        myWork.changedIntValue = _changedHairAcce;


        AddWork(myWork);
    }

    private void AddWork_ChangeColor_GlobalProp(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        // Colour records keep the old and new material index in the same two int fields.
        myWork.workType = HistoryType.changeColor_GlobalProp;
        myWork.uniqueID = _uniqueID;
        myWork.prevIntValue = _prev;
        myWork.changedIntValue = _changed;

        AddWork(myWork);
    }

    private void AddWork_ChangeColor_Eye(int _uniqueID, int _side, int _prev, int _changed)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.changeColor_Eye;
        myWork.uniqueID = _uniqueID;
        // For eye colour, the side goes in prevIntValue2 next to the old and new values.
        myWork.prevIntValue2 = _side;
        myWork.prevIntValue = _prev;
        myWork.changedIntValue = _changed;

        AddWork(myWork);
    }

    private void AddWork_ChangeColor_HandProp(int _uniqueID, int _side, int _prev, int _changed)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.changeColor_HandProp;
        myWork.uniqueID = _uniqueID;
        // Hand prop colour keeps the hand side in prevIntValue2, as eye colour does.
        myWork.prevIntValue2 = _side;
        myWork.prevIntValue = _prev;
        myWork.changedIntValue = _changed;

        AddWork(myWork);
    }

    private void AddWork_ChangeColor_ModelBody(int _uniqueID, int _prev, int _changed)
    {
        // These colour helpers set workType last; the record is complete before AddWork either
        // way.
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.uniqueID = _uniqueID;
        myWork.prevIntValue = _prev;
        myWork.changedIntValue = _changed;
        myWork.workType = HistoryType.changeColor_Body;

        AddWork(myWork);
    }

    private void AddWork_ChangeColor_Hair(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.uniqueID = _uniqueID;
        myWork.prevIntValue = _prev;
        myWork.changedIntValue = _changed;
        myWork.workType = HistoryType.changeColor_Hair;

        AddWork(myWork);
    }

    private void AddWork_ChangeColor_Glasses(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.uniqueID = _uniqueID;
        myWork.prevIntValue = _prev;
        myWork.changedIntValue = _changed;
        myWork.workType = HistoryType.changeColor_Glasses;

        AddWork(myWork);
    }

    private void AddWork_ChangeColor_HairAcce(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.uniqueID = _uniqueID;
        myWork.prevIntValue = _prev;
        myWork.changedIntValue = _changed;
        myWork.workType = HistoryType.changeColor_HairAcce;

        AddWork(myWork);
    }

    private void AddWork_ChangeColor_Shoe(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.uniqueID = _uniqueID;
        myWork.prevIntValue = _prev;
        myWork.changedIntValue = _changed;
        myWork.workType = HistoryType.changeColor_Shoe;

        AddWork(myWork);
    }

    private void AddWork_ChangeHand(int _uniqueID, int _handSide, int _prevHand, int _ChangedHand)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        // Side 0 is stored as setLeftHand and any other value as setRightHand.
        if (_handSide == 0)
        {
            myWork.workType = HistoryType.setLeftHand;
        }
        else
        {
            myWork.workType = HistoryType.setRightHand;
        }

        myWork.uniqueID = _uniqueID;
        myWork.prevIntValue = _prevHand;
        myWork.changedIntValue = _ChangedHand;


        AddWork(myWork);
    }

    private void AddWork_ChangeEyePos(int _uniqueID, int _side, int _prev, int _changed)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.uniqueID = _uniqueID;
        // Eye position records use the same layout as eye colour: side in prevIntValue2.
        myWork.prevIntValue2 = _side;
        myWork.prevIntValue = _prev;
        myWork.changedIntValue = _changed;
        myWork.workType = HistoryType.changePos_Eye;

        AddWork(myWork);
    }

    private void AddWork_ChangeModelDress(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        // A dress change stores the old and new dress IDs as plain ints.
        myWork.workType = HistoryType.changeDress;
        myWork.uniqueID = _uniqueID;
        myWork.prevIntValue = _prev;
        myWork.changedIntValue = _changed;


        AddWork(myWork);
    }

    private void AddWork_PresetChange(int _uniqueID, poserModelSaveData _prevModel, poserModelController _curModel)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.setPresetModel;
        myWork.uniqueID = _uniqueID;
        myWork.prevModelData = _prevModel;
        // The after state is read from the controller when this runs, so it must be called once
        // the preset has been applied.
        _curModel.FillModelData(out myWork.changedModelData);

        AddWork(myWork);
    }

    private void AddWork_ModelMirror(int _uniqueID)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        // A mirror record holds only the uniqueID, since mirroring again reverses it.
        myWork.workType = HistoryType.mirrorPose;
        myWork.uniqueID = _uniqueID;


        AddWork(myWork);
    }


    private void AddWork_ResetDefaultPose(int _uniqueID, poserModelController _prevData)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.resetTPose;
        myWork.uniqueID = _uniqueID;
        // Whatever state the controller has when this runs becomes prevModelData, so it has to be
        // called before the reset is applied.
        _prevData.FillModelData(out myWork.prevModelData);

        AddWork(myWork);
    }

    private void AddWork_DeleteGlobalProp(int _uniqueID, poserPropController _curProp)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.deleteGlobalProp;
        myWork.uniqueID = _uniqueID;
        // A deleted prop keeps category, prop ID, local position, rotation and scale, and its
        // material index in changedIntValue, which is enough to rebuild it.
        myWork.prevIntValue = _curProp.propCategory;
        myWork.prevIntValue2 = _curProp.propID;
        myWork.prevVectorPos = _curProp.gameObject.transform.localPosition;
        myWork.prevRotationMain = _curProp.gameObject.transform.localRotation;
        myWork.prevVectorScale = _curProp.gameObject.transform.localScale;
        myWork.changedIntValue = _curProp.materialIndex;

        AddWork(myWork);
    }

    private void AddWork_CopyProp(int _uniqueID, poserPropController _curProp)
    {
        // The same record as a delete, replayed the other way round.
        AddWork_DeleteGlobalProp(_uniqueID, _curProp);
        // This depends on AddWork leaving curHistoryCursor on the record it just stored; only the
        // type is changed.
        myWorkHitoryList[curHistoryCursor].workType = HistoryType.copyProp;
    }


    private void AddWork_DeleteModel(int _uniqueID, poserModelController _curModel)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.deleteModel;
        myWork.uniqueID = _uniqueID;
        // The full model snapshot is kept so the deletion can be reversed.
        _curModel.FillModelData(out myWork.prevModelData);



        AddWork(myWork);
    }

    private void AddWork_ChangeModel(int _uniqueID, int _prevModelID, int _changedModelID, int _prevHair, int _prevGlasses, int _prevHairAcce)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.changeModel;
        myWork.uniqueID = _uniqueID;
        myWork.prevIntValue = _prevModelID;
        myWork.changedIntValue = _changedModelID;
        // The three prop indices are packed into one vector as x, y and z. Example: hair 2,
        // glasses 0, accessory 5 is stored as (2, 0, 5).
        myWork.prevVectorPos = new Vector3(_prevHair, _prevGlasses, _prevHairAcce);


        AddWork(myWork);
    }

    private void AddWork_NewProp(int _uniqueID, int _category, int _index)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.loadNewGlobalProp;
        myWork.uniqueID = _uniqueID;
        // The order is swapped from the parameters: the index goes into prevIntValue and the
        // category into prevIntValue2.
        myWork.prevIntValue = _index;
        myWork.prevIntValue2 = _category;

        AddWork(myWork);
    }

    private void AddWork_PropReset(int _uniqueID, int _category, int _index, Vector3 _prevPos, Vector3 _prevScale, Quaternion _prevRotate, Vector3 _changedPos)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.resetGlobalPropAll;
        myWork.uniqueID = _uniqueID;
        // A reset stores the previous position, scale and rotation, but only the new position.
        myWork.prevVectorPos = _prevPos;
        myWork.prevVectorScale = _prevScale;
        myWork.prevRotationMain = _prevRotate;
        myWork.changedVectorPos = _changedPos;

        AddWork(myWork);
    }

    private void AddWork_CopyModel(int _uniqueID, poserModelController _data)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.copyModel;
        myWork.uniqueID = _uniqueID;
        // The snapshot is taken from the model passed in when this runs.
        _data.FillModelData(out myWork.prevModelData);


        AddWork(myWork);
    }

    private void AddWork_NewModel(int _uniqueID, int _modelID)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.loadNewModel;
        myWork.uniqueID = _uniqueID;
        myWork.prevIntValue = _modelID;


        AddWork(myWork);
    }

    private void AddWork_ScaleModel(int _uniqueID, Vector3 _prevScale, Vector3 _newScale)
    {
        // An unchanged scale records nothing. A changed scale is stored under
        // HistoryType.rotateModel in prevVectorScale and changedVectorScale.
        if (_prevScale == _newScale)
        {
            return;
        }
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.rotateModel;
        myWork.uniqueID = _uniqueID;
        myWork.prevVectorScale = _prevScale;
        myWork.changedVectorScale = _newScale;

        AddWork(myWork);
    }

    private void AddWork_MoveModel(int _uniqueID, Vector3 _prevPos, Vector3 _newPos, Vector3 _prevRotation, Vector3 _newRotation)
    {
        // The record is skipped only when both position and rotation are unchanged; a move with no
        // turn is still recorded.
        if (_prevPos == _newPos && _prevRotation == _newRotation)
        {
            return;
        }
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.moveModel;
        myWork.uniqueID = _uniqueID;
        myWork.prevVectorPos = _prevPos;
        myWork.changedVectorPos = _newPos;
        // The Euler angles are written straight into the record's quaternion fields.
        myWork.prevRotationMain.eulerAngles = _prevRotation;
        myWork.changedRotationMain.eulerAngles = _newRotation;

        AddWork(myWork);
    }

    private void AddWork_ScaleGlobalProp(int _uniqueID, Vector3 prevScale, Vector3 changedScale)
    {
        if (prevScale == changedScale)
        {
            return;
        }

        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.scaleGlobalProp;
        myWork.uniqueID = _uniqueID;
        // Global prop scale is held in the position vectors prevVectorPos and changedVectorPos.
        // The rotation helper below does the same with Euler angles.
        myWork.prevVectorPos = prevScale;
        myWork.changedVectorPos = changedScale;

        AddWork(myWork);
    }

    private void AddWork_RotGlobalProp(int _uniqueID, Vector3 prevRot, Vector3 changedRot)
    {
        if (prevRot == changedRot)
        {
            return;
        }

        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.rotateGlobalProp;
        myWork.uniqueID = _uniqueID;
        myWork.prevVectorPos = prevRot;
        myWork.changedVectorPos = changedRot;

        AddWork(myWork);
    }


    private void AddWork_MoveHandProp(int _uniqueID, int _handSide, Vector3 prevPos, Vector3 changedPos)
    {
        if (prevPos == changedPos)
        {
            return;
        }

        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.moveHandProp;
        myWork.uniqueID = _uniqueID;
        myWork.prevVectorPos = prevPos;
        myWork.changedVectorPos = changedPos;
        // Hand prop records store the hand side in changedIntValue, not in prevIntValue2 as the
        // colour records do.
        myWork.changedIntValue = _handSide;

        AddWork(myWork);
    }

    private void AddWork_RotHandProp(int _uniqueID, int _handSide, Vector3 prevRot, Vector3 changedRot)
    {
        if (prevRot == changedRot)
        {
            return;
        }

        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.rotHandProp;
        myWork.uniqueID = _uniqueID;
        myWork.prevVectorPos = prevRot;
        myWork.changedVectorPos = changedRot;
        myWork.changedIntValue = _handSide;
        AddWork(myWork);
    }

    private void AddWork_ScaleHandProp(int _uniqueID, int _handSide, Vector3 prevScale, Vector3 changedScale)
    {
        if (prevScale == changedScale)
        {
            return;
        }

        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.scaleHandProp;
        myWork.uniqueID = _uniqueID;
        myWork.prevVectorPos = prevScale;
        myWork.changedVectorPos = changedScale;
        myWork.changedIntValue = _handSide;

        AddWork(myWork);
    }

    private void AddWork_MoveGlobalProp(int _uniqueID, Vector3 prevPos, Vector3 changedPos)
    {
        if (prevPos == changedPos)
        {
            return;
        }

        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.moveGlobalProp;
        myWork.uniqueID = _uniqueID;
        myWork.prevVectorPos = prevPos;
        myWork.changedVectorPos = changedPos;

        AddWork(myWork);
    }

    public void AddWork_ChangeLight(int _lightID, Vector3 prevValue, Vector3 changedValue)
    {
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.changeLight;
        // The light's ID fills the uniqueID slot, and its values are kept as two vectors.
        myWork.uniqueID = _lightID;
        myWork.prevVectorPos = prevValue;
        myWork.changedVectorPos = changedValue;

        AddWork(myWork);
    }

    public void AddWork_RotateAndScaleJoint(int _uniqueID, Quaternion prevRotate, Vector3 prevScale, GameObject mainJoint)
    {
        // The previous values are compared with the joint's current transform, so this runs after
        // the edit with values captured before it. The joint is stored by name rather than by
        // reference.
        if (prevRotate == mainJoint.transform.localRotation && prevScale == mainJoint.transform.localScale)
        {
            return;
        }
        
        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.rotateAndScaleJoint;
        myWork.uniqueID = _uniqueID;
        myWork.prevRotationMain = prevRotate;
        myWork.prevVectorScale = prevScale;
        myWork.targetMainString = mainJoint.name;
        myWork.changedRotationMain = mainJoint.transform.localRotation;
        myWork.changedVectorScale = mainJoint.transform.localScale;

        AddWork(myWork);
    }

    public void AddWork_RotateJoint(int _uniqueID, Quaternion prevValue, Quaternion prevValue_Sub, GameObject mainJoint, GameObject subJoint)
    {
        // Nothing is recorded only when the main joint is unchanged and there is either no sub
        // joint or the sub joint is unchanged. Example: main joint unchanged but sub joint turned
        // means a record is written.
        if (prevValue == mainJoint.transform.localRotation)
        {
            if (subJoint == null)
                return;
            if (prevValue_Sub == subJoint.transform.localRotation)
                return;

        }

        poserWorkHistoryData myWork = new poserWorkHistoryData();
        myWork.workType = HistoryType.rotateJoint;
        myWork.uniqueID = _uniqueID;
        myWork.prevRotationMain = prevValue;
        myWork.prevRotationSub = prevValue_Sub;
        myWork.changedRotationMain = mainJoint.transform.localRotation;;
        myWork.targetMainString = mainJoint.name;
        // prevRotationSub is always stored, but the changed sub rotation and name are filled only
        // when a sub joint is given, and bHasSubJoint says which case applies.
        myWork.bHasSubJoint = false;
        if (subJoint != null)
        {
            myWork.bHasSubJoint = true;
            myWork.changedRotationSub = subJoint.transform.localRotation;
            myWork.targetSubString = subJoint.name;
        }
        

        AddWork(myWork);
    }


    public Transform GetModelHairAcceTransformInfo(int _type)
    {
        int myProp = 0;

        // Maps the accessory type to a slot in DB_hairAcceTransform: 1, 6 and 7 map to 1; 3 and 8
        // to 3; 4 and 5 to 4; 9, 10 and 11 to 5, 6 and 7. Type 0 and any value not listed fall
        // back to slot 0.
        switch(_type)
        {
            case 0:
            {
                myProp = 0;
                break;
            }
            case 1:
            case 6:
            case 7:
            {
                myProp = 1;
                break;
            }
            case 2:
            {
                myProp = 2;
                break;
            }
            case 3:
            case 8:
            {
                myProp = 3;
                break;
            }
            case 4:
            {
                myProp = 4;
                break;
            }
            case 5:
            {
                myProp = 4;
                break;
            }
            case 9:
            {
                myProp = 5;
                break;
            }
            case 10:
            {
                myProp = 6;
                break;
            }
            case 11:
            {
                myProp = 7;
                break;
            }
        }

        return DB_hairAcceTransform[myProp].transform;
    }
}
