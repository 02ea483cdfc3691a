/*
 * Keeps the loaded models, sorts their meshes into draw order by transparency, and manages
 * picking, the selection set and moving selected models. LoadModel fills the mesh lists that
 * DrawSceneMeshes walks in normal mode, while pick mode draws each model whole.
 * SelectPickedModelByColor maps a pick color back to a model and updates the selection.
 * MoveSelectionSet and MoveSelectionSetDelta then shift that selection in world space. Both move
 * methods swap Y and Z before calling UpdateSelSetWorldPos.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security;
using GeometryInterface;
using FileViewerTypes;
using glRenderer;
using AxisIconAssembly;

//The model data uses a right-handed coordinate system, with Z going up.
//OpenGL uses a right handed coordinate system, with Y-going up. This means that points must be
//assigned with vertex(x,z,y) instead of vertex(x,y,z).
//Normal vectors must be entered as (normal.x, normal.z, normal.y). 

public class Scene
{
    /// <summary>
    /// Bit tested in the render mode; any mode with this bit set draws models for picking.
    /// </summary>
    const uint RENDER_MODE_PICK = 0x4000;

    List<IModel> drawableObjects;
    List<IModel> selectionSet;
    Model m_PickedModel;
    bool m_bRotateSelSet;
    public bool m_bMoveSelSet;
    public bool m_bSelect;

    /// <summary>
    /// These lists are static, so every Scene shares them, and each Scene constructor replaces them
    /// with new empty lists.
    /// </summary>
    static List<IMesh> m_MeshList;
    static List<IMesh> m_OpaqueMeshList;
    static List<IMesh> m_SemiOpaqueMeshList;
    static List<IMesh> m_AlphaMeshList;

    //last position seen while moving the selection set
    static bool m_bHasLastPos = false;
    /// <summary>
    /// Shared by all Scenes. m_bHasLastPos tells whether the m_Last values hold a real point yet.
    /// </summary>
    static float m_LastX = 0.0f;
    static float m_LastY = 0.0f;
    static float m_LastZ = 0.0f;

    void InitMeshLists()
    {
        m_MeshList = new List<IMesh>();
        m_OpaqueMeshList = new List<IMesh>();
        m_SemiOpaqueMeshList = new List<IMesh>();
        m_AlphaMeshList = new List<IMesh>();
    }
    void RemoveMeshes()
    {
        m_OpaqueMeshList.Clear();
        m_SemiOpaqueMeshList.Clear();
        m_AlphaMeshList.Clear();        
    }
    void DrawMeshesOrdered(uint curRenderMode)
    {
        DrawMeshList(ref  m_OpaqueMeshList, curRenderMode);
        DrawMeshList(ref  m_SemiOpaqueMeshList, curRenderMode);
        DrawMeshList(ref m_AlphaMeshList, curRenderMode);
    }
    void DrawMeshList(ref List<IMesh> meshList, uint curRenderMode)
    {
        for (int i = 0; i < meshList.Count; i++)
        {
            ((Mesh)meshList[i]).Draw(curRenderMode);
        }
    }
    public Scene()
    {
        drawableObjects = new List<IModel>();
        selectionSet = new List<IModel>();
        InitMeshLists();
    }
    /// <summary>
    /// Every mesh goes to m_MeshList, and meshes without an alpha channel go to the opaque list.
    /// Alpha meshes go to the semi-opaque list when the model has at least one opaque mesh, and to
    /// the alpha list when it has none, so a model made only of alpha meshes is drawn last. The
    /// argument must be a Model, or the cast throws.
    /// </summary>
    public void LoadModel(IModel model)
    {
        Model fmodel = null;
        fmodel = (Model)model;
        drawableObjects.Add(fmodel);
        Mesh mesh = null;
        Mesh semiOpaqueMesh = null;
        Mesh alphaMesh = null;
        Mesh drawMesh = null;
        int i;
        int j;
        int k;
        int l;
        //load draw list
        for (l = 0; l < fmodel.MeshCount; l++)
        {
            drawMesh = fmodel.MeshList[l];
            m_MeshList.Add(drawMesh);
        }
        //first load all the meshes that don't have alpha channels
        bool opaque;
        opaque=false;
        for (i = 0; i < fmodel.MeshCount; i++)
        {
            mesh = fmodel.MeshList[i];
            if (!mesh.HasAlphaChannel)
            {
                opaque=true;
                m_OpaqueMeshList.Add(mesh);
            }
        }
        if(opaque)
        {
            //Then load all the nonopaque or translucent meshes
            for (j = 0; j < fmodel.MeshCount; j++)
            {
                semiOpaqueMesh = fmodel.MeshList[j];
                if (semiOpaqueMesh.HasAlphaChannel)
                {
                    m_SemiOpaqueMeshList.Add(semiOpaqueMesh);
                }
            }
        }
        else
        {
            for (k = 0; k < fmodel.MeshCount; k++)
            {
                alphaMesh = fmodel.MeshList[k];
                if (alphaMesh.HasAlphaChannel)
                {
                    m_AlphaMeshList.Add(alphaMesh);
                }
            }
        }
    }
    /// <summary>
    /// Passes (X, Z, Y) into the (x, y, z) parameters, so the Y and Z components trade places.
    /// </summary>
    public void MoveSelectionSetDelta(Vector3 deltaPos)
    {
        if (deltaPos == null)
            return;
        //Move selected models to their new locations
        UpdateSelSetWorldPos(deltaPos.X, deltaPos.Z, deltaPos.Y);
    }
    /// <summary>
    /// While move mode is on, the first call only records the point, and each later call moves the
    /// selection by the change since the previous point. For example, last (1, 2, 3) and next (4,
    /// 2, 5) give deltas 3, 0, 2, which are passed as (3, 2, 0) after the Y/Z swap. With move mode
    /// off the stored point is forgotten, so the next drag starts from its own first point.
    /// </summary>
    public void MoveSelectionSet(Vector3 next3DPos)
    {
        bool MF_CONTINUE = true;
        if (next3DPos == null)
            return;
        float xDelta = 0.0f;
        float yDelta = 0.0f;
        float zDelta = 0.0f;
        float current_x = next3DPos.X;
        float current_y = next3DPos.Y;
        float current_z = next3DPos.Z;
        if (this.m_bMoveSelSet == MF_CONTINUE)
        {
            if (m_bHasLastPos)
            {
                xDelta = current_x - m_LastX;
                yDelta = current_y - m_LastY;
                zDelta = current_z - m_LastZ;
                this.UpdateSelSetWorldPos(xDelta, zDelta, yDelta);
            }
            m_bHasLastPos = true;
            m_LastX = current_x;
            m_LastY = current_y;
            m_LastZ = current_z;
        }
        else
        {
            m_bHasLastPos = false;
            m_LastX = 0.0f;
            m_LastY = 0.0f;
            m_LastZ = 0.0f;
        }
        return;
    }
    /// <summary>
    /// Adds the same offset to the world position of every selected model; an empty selection
    /// changes nothing.
    /// </summary>
    public void UpdateSelSetWorldPos(float xDelta, float yDelta, float zDelta)
    {
        Model model = null;
        Vector3 deltaPos = null;
        deltaPos = new Vector3(xDelta, yDelta, zDelta);
        for (int i = 0; i < selectionSet.Count; i++)
        {
            model = (Model)selectionSet[i];
            model.WorldPosition = model.WorldPosition + deltaPos;
        }
    }
    /// <summary>
    /// Each model releases its retained resources before the list is emptied. Then the ordered mesh
    /// lists, the selection and the picked model are cleared.
    /// </summary>
    public void ClearModels()
    {
        if (drawableObjects != null)
        {
            int i;
            int count = drawableObjects.Count;
            for (i = 0; i < drawableObjects.Count; i++)
            {
                ((Model)drawableObjects[i]).ReleaseRetainedResources();
            }
            drawableObjects.RemoveRange(0, count);
            RemoveMeshes();
        }
        selectionSet.Clear();
        m_PickedModel = null;
    }
    public void DrawSceneMeshes(uint curRenderMode)
    {
        // The picked model's transform gadget is drawn after either branch.
        if((curRenderMode & RENDER_MODE_PICK) != 0)
        {
            DrawObjectsInPickMode();
        }
        else
        {
            Module1.glPushMatrix();
            DrawMeshesOrdered(curRenderMode);
            Module1.glPopMatrix();
        }
        DrawPickedObjectGadget();
    }
    public void DrawObjectsInPickMode()
    {
        int count;
        Model model = null;
        for (count = 0; count < drawableObjects.Count; count++)
        {
            model = (Model)drawableObjects[count];
            model.DrawPickModeModel();
        }
    }
    public void SetEditModeRotateOn([MarshalAs(UnmanagedType.U1)] bool on)
    {
        this.m_bRotateSelSet = on;
    }
    public void SetEditModeMoveOn([MarshalAs(UnmanagedType.U1)] bool on)
    {
        this.m_bMoveSelSet = on;
    }
    public void SetEditModeSelectOn([MarshalAs(UnmanagedType.U1)] bool on)
    {
        this.m_bSelect = on;
    }
    /// <summary>
    /// Duplicates are found by reference and ignored, so a model appears at most once.
    /// </summary>
    public void AddToSelectionSet(Model model)
    {
        for (int i = 0; i < selectionSet.Count; i++)
        {
            if (model == selectionSet[i])
            {
                return;
            }
        }
        model.Selected = true;
        selectionSet.Add(model);
    }
    public void DrawPickedObjectGadget()
    {
        if (m_PickedModel == null)
            return;
        this.m_PickedModel.DrawTranformGadget();
    }
    /// <summary>
    /// Only the first three bytes of the color are compared, and the first matching model wins. A
    /// match that is not yet selected replaces the whole selection and gets the gadget. A match
    /// that is already selected changes the selection only in select mode with more than one model
    /// selected, where the selection shrinks to this one. With no match the picked model stays null
    /// and everything is unselected.
    /// </summary>
    public void SelectPickedModelByColor(byte[] color, AxisTripod axisTripod)
    {
        bool MF_CONTINUE = true;
        int count;
        byte[] modelPickColor;
        Model model = null;
        modelPickColor = null;
        this.PickedModel = null;
        for (count = 0; count < drawableObjects.Count; count++)
        {
            model = (Model)drawableObjects[count];
            modelPickColor = model.PickColor;
            if (modelPickColor[0] == color[0] &&
                modelPickColor[1] == color[1] &&
                modelPickColor[2] == color[2])
            {
                this.PickedModel = model;
                if (PickedModel.Selected)
                {
                    //If this model is already in the selection set - don't remove the others
                    //that way we get multi-object selections.
                    //But if there are already multiple objects in the selction set,
                    //remove all but this one, since we are restarting from a 1-object
                    //selction set
                    if ((m_bSelect == MF_CONTINUE) && (selectionSet.Count > 1))
                    {
                        UnselectAllModels(null);
                        AddToSelectionSet(PickedModel);
                        PickedModel.AttachGadget(axisTripod);
                    }
                }
                else
                {
                    UnselectAllModels(null);
                    AddToSelectionSet(PickedModel);
                    PickedModel.AttachGadget(axisTripod);
                }
                break;
            }
        }
        //no object picked
        if (PickedModel == null)
        {
            UnselectAllModels(null);
        }
    }

    /// <summary>
    /// With null, every model is unselected and the list is emptied. With a model, the others lose
    /// their Selected flag, but the list keeps all its entries.
    /// </summary>
    public void UnselectAllModels(Model exceptThisModel)
    {
        int i;
        Model model = null;
        if (exceptThisModel == null)
        {
            for (i = 0; i < selectionSet.Count; i++)
            {
                ((Model)selectionSet[i]).Selected = false;
            }
            selectionSet.Clear();
        }
        else
        {
            for (i = 0; i < selectionSet.Count; i++)
            {
                model = (Model)selectionSet[i];
                if (exceptThisModel == null)
                    model.Selected = false;
                else if (model != exceptThisModel)
                    model.Selected = false;
            }
            if (exceptThisModel == null)
                selectionSet.Clear();
        }
    }
    public Model PickedModel
    {
        get
        {
            return m_PickedModel;
        }
        set
        {
            m_PickedModel = value;
        }
    }
    public int SelectionSetSize 
    { 
        get 
        { 
            return selectionSet.Count; 
        } 
    }
}
