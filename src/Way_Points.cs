/*
 * Moves this object along the nodes of a PathWay: each frame it turns gradually toward the current
 * target node, steps along its own forward axis, then advances the index once the node is reached.
 * currentNodeIndex and objectToMoveTowards are always set together. Movement runs only while
 * follow is true, which Start clears and only setCustomStartNode sets.
 */
using UnityEngine;

public class Way_Points : MonoBehaviour {

    public Transform objectToMoveTowards;
    public PathWay path;
    public float speed;
    public float turnSpeed;
    public int currentNodeIndex;
    private Transform currentNodeTransform;
    public bool isCustomStart;

    private bool follow =true;

    void Start () {
        follow = false;
        Debug.Log("TrainWayPointFollow starts");
        // With a custom start, the target already assigned in the inspector picks the start index
        // by name. Otherwise the inspector's index is used and follow stays false.
        if (isCustomStart) {
            setCustomStartNode (objectToMoveTowards.gameObject);
            animation.Play ();
        } 
        else {
            currentNodeTransform = path.nodes [currentNodeIndex].transform;
        }
    }

    void Update () 
    {

        if (this.gameObject.name.Equals ("LION") || this.gameObject.name.Equals ("BEAR") || this.gameObject.name.Equals ("HIPPOPOTAMUS")) 
        {
            gameObject.animation.Play("run");
        }

        if (this.gameObject.name.Equals ("Deer new2")) 
        {
            gameObject.animation.Play("RunLoop");
        }
        if (this.gameObject.name.Equals ("Deer new2")) 
        {
            gameObject.animation.Play("RunLoop");
        }

        if (this.gameObject.name.Equals ("Wolf")) 
        {
            gameObject.animation.Play("Run");
        }




        if (follow) 
        {
            // The slerp factor is the share of the remaining turn covered this frame. For example,
            // turnSpeed 2 at 0.02 s per frame turns 4% of the angle.
            float newRotationSpeed = Mathf.Clamp01(turnSpeed * Time.deltaTime);
            transform.rotation = Quaternion.Slerp(transform.rotation, 
                                                  Quaternion.LookRotation(objectToMoveTowards.position - transform.position),
                                                  newRotationSpeed);

            // Clamping caps each step at one unit per frame; speed 30 at 0.02 s gives 0.6 units.
            // The object moves along forward rather than straight at the node, so it curves while
            // turning.
            float moveSpeed = Mathf.Clamp01(speed * Time.deltaTime);
            transform.position += transform.forward * moveSpeed;

            Debug.DrawLine(transform.position, objectToMoveTowards.position, Color.cyan);

            checkAndChangeNextNode();

        } 

    }


    void checkAndChangeNextNode() {

        // A node counts as reached within 2 units of it. Past the last node a circular path starts
        // again at node 0, and any other path ends: following stops there.
        if((transform.position - path.nodes[currentNodeIndex].transform.position).magnitude < 2f) 
        {
            currentNodeIndex++;
            if(currentNodeIndex < path.nodes.Length) objectToMoveTowards = path.nodes[currentNodeIndex];
            else follow = path.isCircular;
        }

        // This runs in the same frame the index passes the end, so a circular path wraps to node 0
        // at once.
        if(path.isCircular && path.nodes.Length == currentNodeIndex) 
        {
            currentNodeIndex = 0;
            objectToMoveTowards = path.nodes[currentNodeIndex];
            currentNodeTransform = path.nodes[currentNodeIndex].transform;
        }
    }


    public void setNewPath(PathWay path_) 
    {
        Debug.Log("setting New Path for" + gameObject.name);
        path = path_;
        currentNodeIndex = 0;
        objectToMoveTowards = path.nodes[currentNodeIndex];
        currentNodeTransform = path.nodes[currentNodeIndex].transform;
        // The new path is not travelled until setCustomStartNode switches following back on.
        follow = false;

    }

    public void setCustomStartNode(GameObject customStartNode) 
    {
        Debug.Log ("setting new path with custom node");

        // The first node with a matching name becomes the start. With no match, the index and
        // target stay unchanged, but following is still switched on.
        for (int i=0; i < path.nodes.Length; i++) {

            if (customStartNode.name == path.nodes[i].name) {
                Debug.Log("---->customNodeIndex:"+ i);
                currentNodeIndex = i;
                objectToMoveTowards = path.nodes[i];
                currentNodeTransform = objectToMoveTowards.transform;
                break;
            }
		}
        follow = true;
    }

}
