/*
 * Collects the path's child transforms into nodes and draws the path in the editor. Each gizmo
 * pass rebuilds nodes, renames each child "Node_" plus its list index and turns each transform
 * toward the next one. It then draws a line between each pair of neighbouring nodes and a sphere
 * on each node after the first, coloured by its Node_Speed_Info.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_Path : MonoBehaviour
{
    public Color lineColor;
    public List<Transform> nodes = new List<Transform>();

    void OnDrawGizmos()
    {
        //visual line!
        Gizmos.color = lineColor;
        Transform[] pathTransforms = GetComponentsInChildren<Transform>();
        nodes = new List<Transform>();

        for (int i = 0; i < pathTransforms.Length; i++)
        {
            if (pathTransforms[i] != transform)
            {
                nodes.Add(pathTransforms[i]);
                // The root comes first in the array, so the child at i is named Node_(i-1), which
                // matches its index in nodes; AI_Movement parses this number.
                pathTransforms[i].name = "Node_" + (i - 1);
            }
            if (i < pathTransforms.Length - 1)
                pathTransforms[i].LookAt(pathTransforms[i + 1]);
        }

        //node colors - speed manuplation!
        for (int i = 1; i < nodes.Count; i++)
        {
            Vector3 currNode = nodes[i].position;
            Vector3 prevNode = nodes[i - 1].position;
            // Each line is drawn in the colour the previous sphere left set, and node 0 gets no
            // sphere.
            Gizmos.DrawLine(prevNode, currNode);
            if (nodes[i].GetComponent<Node_Speed_Info>() == null)
            {
                Gizmos.color = lineColor;
                Gizmos.DrawWireSphere(currNode, 1.5f);
            }
            else if (nodes[i].GetComponent<Node_Speed_Info>().operation == Node_Speed_Info.typeOfSpeed.Decrease)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawWireSphere(currNode, 1.5f);
            }
            else
            {
                Gizmos.color = Color.green;
                Gizmos.DrawWireSphere(currNode, 1.5f);
            }
            
        }
    }
}
