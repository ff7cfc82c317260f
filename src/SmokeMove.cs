/*
 * Moves every child of this object upward at MoveSpeed units per second. Once a child reaches
 * ResetPosY, it snaps back to the y it had at Start and keeps its x.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmokeMove : MonoBehaviour
{
    public float MoveSpeed;
    List<Vector2> childrenPos;

    public float ResetPosY;
    // Use this for initialization
    void Start()
    {
        childrenPos = new List<Vector2>();

        for (int i = 0; i < transform.childCount; i++)
        {
            childrenPos.Add(transform.GetChild(i).transform.position);
        }
    }

    void MoveSmoke()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform tr = transform.GetChild(i);
            tr.transform.position = new Vector2(tr.transform.position.x, tr.transform.position.y + Time.deltaTime * MoveSpeed);
            // childrenPos is matched by child index, so the children must keep their order and
            // count after Start.
            if (tr.transform.position.y >= ResetPosY)
                tr.transform.position = new Vector2(tr.transform.position.x, childrenPos[i].y);
        }
    }

    // Update is called once per frame
    void Update()
    {
        MoveSmoke();
    }
}
