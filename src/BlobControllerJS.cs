/// <summary>
/// Keeps a projector 20 units above its parent, aimed straight down and turned with the parent's
/// heading, and every 2 to 4 seconds turns it off when the main camera is farther than the
/// threshold.
/// </summary>
[System.Serializable]
public class BlobControllerJS : UnityEngine.MonoBehaviour
{
    private UnityEngine.Projector proj;
    
    public UnityEngine.LayerMask layermask;
    
    private float checkCounter;
    
    /// <summary>
    /// Compared with a squared distance, so it is in squared units.
    /// </summary>
    public int simpDist;
    
    public BlobControllerJS()
    {
        this.checkCounter = 3f;
        this.simpDist = 505625;
    }
    
    public virtual void Start()
    {
        this.proj = ((UnityEngine.Projector)(this.gameObject.GetComponent(typeof(UnityEngine.Projector))));
    }
    
    public virtual void LateUpdate()
    {
        // Looking along -up with the parent's forward as "up" points the projection down and spins
        // it with the parent's yaw.
        this.transform.rotation = UnityEngine.Quaternion.LookRotation(-UnityEngine.Vector3.up, this.transform.parent.forward);
        this.transform.position = (this.transform.parent.position + (UnityEngine.Vector3.up * 20f));
        if ((this.checkCounter <= 0))
        {
            // The random interval keeps many instances from all checking on the same frame.
            this.checkCounter = UnityEngine.Random.Range(2f, 4f);
            float sqrDist = (this.transform.position - UnityEngine.Camera.main.transform.position).sqrMagnitude;
            if ((sqrDist > this.simpDist))
            {
                if (this.proj.enabled)
                {
                    this.proj.enabled = false;
                }
                
                return;
            }
            
            if (!this.proj.enabled)
            {
                this.proj.enabled = true;
            }
            
            return;
        }
        
        // A check frame resets the counter instead of subtracting from it.
        this.checkCounter = (this.checkCounter - UnityEngine.Time.deltaTime);
    }
    
    public virtual void Main()
    {
    }
}
