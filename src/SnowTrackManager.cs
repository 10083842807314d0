/*
 * Draws snow tracks under an object with a particle brush and a static brush mesh, and shows them
 * only while the object is on the ground. Awake decides whether the object moves by checking for a
 * Rigidbody. Start then builds the brushes. Moving objects recheck grounding every frame and turn
 * both brushes on or off to match, using a flag that is synced across the network.
 */
using Mirror;
using UnityEngine;

/*
 * Custom snow track shader and scripts
 * 
 */
public class SnowTrackManager : NetworkBehaviour
{
    public GameObject splatBrushObject;
    public GameObject staticSplatBrushObject;
    public float splatBrushSize = 1f;
    public float distToGround = 0.75f;
    public bool simpleSplatBrush = true;

    private ParticleSystem splatBrush;
    private Material staticSplatBrushMat;

    private bool positionIsStatic;

    [SyncVar]
    private bool isGrounded = true;

    void Awake()
    {
        // Objects with no Rigidbody count as static. They get no particle brush, and Update skips
        // them, so their static brush stays as it was built.
        positionIsStatic = GetComponent<Rigidbody>() == null;
    }

    // Custom logic for networking and managing splattrack objects for players
    void Start()
    {
        Debug.Log("(SnowTrackManager) " + name + " - Static object: " + positionIsStatic);

        InitializeSplatBrush();

        // The clamp runs after the brushes are built. A ray length below 0.01, such as 0, is
        // raised to 0.01 so the ground check can still hit.
        distToGround = (distToGround < 0.01f) ? 0.01f : distToGround;
    }

    // Update is called once per frame
    void Update()
    {
        if (positionIsStatic)
        {
            return;
        }

        ManageTracks();

    }

    private void ManageTracks()
    {
        if (IsGrounded())
        {
            splatBrush.Play();
            staticSplatBrushObject.SetActive(true);
        }
        else
        {
            splatBrush.Stop();
            staticSplatBrushObject.SetActive(false);
        }
    }
    
    private bool IsGrounded()
    {
        // Only the authoritative client raycasts; a change goes to the server, whose SyncVar then
        // carries the result to the others.
        if(hasAuthority)
        {
            Ray ray = new Ray(transform.position, Vector3.down);
            bool grounded = Physics.Raycast(ray, distToGround);
            // A command is sent only when the result changes, so grounded frames in a row cause no
            // traffic. The local flag is updated at once, without waiting for the server.
            if(grounded != isGrounded)
            {
                CmdSetGrounded(grounded);
            }
            isGrounded = grounded;
        }

        return isGrounded;
    }

    // A SyncVar only syncs from the server, so the client with authority sets it there.
    [Command]
    private void CmdSetGrounded(bool grounded)
    {
        isGrounded = grounded;
    }

    private void InitializeSplatBrush()
    {
        if(!positionIsStatic)
        {
            if (splatBrushObject == null)
            {
                splatBrushObject = Instantiate((GameObject)Resources.Load("Prefabs/SplatBrush", typeof(GameObject)), transform);
            }
            splatBrushObject.transform.localPosition = new Vector3(0, 0, 0);
            splatBrushObject.transform.localScale = new Vector3(this.splatBrushSize, 1, this.splatBrushSize);
            splatBrush = splatBrushObject.GetComponent<ParticleSystem>();
        }

        if (simpleSplatBrush)
        {
            if (staticSplatBrushObject == null)
            {
                staticSplatBrushObject = Instantiate((GameObject)Resources.Load("Prefabs/StaticSplatBrush", typeof(GameObject)), transform);
            }
            staticSplatBrushObject.transform.localScale = new Vector3(this.splatBrushSize, this.splatBrushSize, 1);
            
        }
        else
        {
            if (staticSplatBrushObject == null)
            {
                staticSplatBrushObject = Instantiate((GameObject)Resources.Load("Prefabs/CustomSplatBrush", typeof(GameObject)), transform);
            }
            staticSplatBrushObject.GetComponent<MeshRenderer>().material.shader = (Shader)Resources.Load("SplatBrushShader", typeof(Shader));
            // The custom brush copies this object's own mesh, so the object needs a MeshFilter.
            // The next line flattens the copy to 0.01 in height.
            staticSplatBrushObject.GetComponent<MeshFilter>().mesh = gameObject.GetComponent<MeshFilter>().mesh;
            staticSplatBrushObject.transform.localScale = new Vector3(this.splatBrushSize, 0.01f, this.splatBrushSize);
            
        }
        staticSplatBrushObject.transform.localPosition = new Vector3(0, 0, 0);
        staticSplatBrushMat = staticSplatBrushObject.GetComponent<MeshRenderer>().material;
    }

    /// <summary>
    /// Only the alpha of the brush's material is changed. That material is stored in
    /// InitializeSplatBrush, so Start must have run first.
    /// </summary>
    public void SetSplatBrushAlpha(float alpha)
    {
        Color color = staticSplatBrushMat.color;
        color.a = alpha;
        staticSplatBrushMat.color = color;
    }
}
