using UnityEngine;

public class WhaleColliderPosFixed : MonoBehaviour
{

    Vector3 initPos;

    // Use this for initialization
    void Start()
    {
        initPos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition = initPos;
    }
}
