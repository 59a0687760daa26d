using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays the CircleSpot children of its object out evenly around a ring.</summary>
public class Circleplacer : MonoBehaviour
{
    /// <summary>The ring's radius.</summary>
    public float Radius = 5f;

    /// <summary>The ring's rotation in whole turns.</summary>
    private float rotation;

    /// <summary>
    /// Gets or sets the ring's rotation in whole turns (1 = one full turn); setting it lays the
    /// spots out again. Spot i of n sits at the angle (i / n + Rotation) turns; angle 0 is the
    /// ring's front (local -Z).
    /// </summary>
    public float Rotation
    {
        get
        {
            return this.rotation;
        }

        set
        {
            this.rotation = value;
            this.Place();
        }
    }

    /// <summary>Lays the spots out before the first frame.</summary>
    private void Start()
    {
        this.Place();
    }

    /// <summary>Puts each spot at its place on the ring.</summary>
    private void Place()
    {
        var spots = new List<Transform>();
        foreach (Transform child in this.transform)
        {
            if (child.GetComponent<CircleSpot>() != null)
            {
                spots.Add(child);
            }
        }

        for (int i = 0; i < spots.Count; i++)
        {
            var angle = ((double)i / spots.Count + this.rotation) * 2 * Math.PI;
            spots[i].localPosition = new Vector3(
                (float)Math.Sin(angle) * this.Radius,
                0f,
                -(float)Math.Cos(angle) * this.Radius);
        }
    }
}
