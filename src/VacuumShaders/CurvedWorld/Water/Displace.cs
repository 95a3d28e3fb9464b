/*
 * Components for a water object with WaterBase, which also run in the editor. Displace mirrors its
 * enabled state onto a pair of global shader keywords, and GerstnerDisplace inherits that
 * unchanged. MeshContainer holds editable copies of a mesh's vertices and normals until Update
 * writes them back. SpecularLighting feeds a light's direction to the water material each frame.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Water
{
    [AddComponentMenu("VacuumShaders/Curved World/Water/Displace")]
    [RequireComponent(typeof(WaterBase))]
    [ExecuteInEditMode]
    public class Displace : MonoBehaviour
    {
        public void Awake()
        {
            // Awake runs even while the component is disabled, so the OFF keyword is set at load
            // in that case, when OnDisable would not fire.
            if (enabled)
                OnEnable();
            else
                OnDisable();
        }

        public void OnEnable()
        {
            // Shader keywords are global, so this switches displacement for every shader using the
            // pair; one keyword is turned on as the other is turned off.
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
        }

        public void OnDisable()
        {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
        }  
    }


    [ExecuteInEditMode]
    [AddComponentMenu("VacuumShaders/Curved World/Water/GerstnerDisplace")]
    [RequireComponent(typeof(WaterBase))]
    public class GerstnerDisplace : Displace
    {

    }


    [AddComponentMenu("VacuumShaders/Curved World/Water/MeshContainer")]
    public class MeshContainer
    {
        public Mesh mesh;

        public Vector3[] vertices;
        public Vector3[] normals;    

        public MeshContainer(Mesh m)
        {
            mesh = m;
            vertices = m.vertices;
            normals = m.normals;
        }

        public void Update()
        {
            mesh.vertices = vertices;
            mesh.normals = normals;
        }
    }

    [RequireComponent(typeof(WaterBase))]
    [ExecuteInEditMode]
    [AddComponentMenu("VacuumShaders/Curved World/Water/SpecularLighting")]
    public class SpecularLighting : MonoBehaviour
    {
        public Transform specularLight;
        WaterBase m_WaterBase;

        public void Start()
        {
            m_WaterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));
        }

        public void Update()
        {
            if (!m_WaterBase)
                m_WaterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));

            if (specularLight && m_WaterBase.sharedMaterial)
                m_WaterBase.sharedMaterial.SetVector("_WorldLightDir", specularLight.transform.forward);
        }
    }

}
