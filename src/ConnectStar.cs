/*
 * Tracks the links from one star to other stars and draws animated lines between them. A link is
 * stored on both stars: onConnect and onSocietyConnect add the target here only after the target's
 * Connect has accepted this star, which keeps the two lists in step. With requiresConnection set,
 * a star with no links can only link to a star that already has one. A player link also spawns a
 * new star cloud around the target, while a society link plays a connect sound and reports whether
 * it succeeded.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConnectStar: MonoBehaviour
{
    /// <summary>
    /// Stars linked to this one; the list is capped at maxConnections and holds no duplicates.
    /// </summary>
    List<GameObject> connections;
    public GameObject line;
    public Material playerLine;
    public int maxConnections = 5;
    public StarGenerator starGen;
    public bool requiresConnection = true;

    // Use this for initialization
    void Awake()
    {
        // Awake runs when the star is created, so the list exists before another star can call
        // Connect on it.
        connections = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onConnect(GameObject obj)
    {
        ConnectStar connecter = obj.GetComponent<ConnectStar>();
        // Refuses when neither side is linked into the network yet. Two fresh stars that both
        // require a connection are rejected, but the link goes ahead if the target's hasConnection
        // is true.
        if (requiresConnection && connections.Count == 0 && !connecter.hasConnection())
        {
            return;
        }
        if (connections.Count >= maxConnections)
        {
            return;
        }
        if (connections.Contains(obj))
        {
            return;
        }
        // The target can still refuse if its own list is full or already holds this star. Asking
        // before adding here keeps both lists the same.
        if (!connecter.Connect(this.gameObject))
        {
            return;
        }
        connections.Add(obj);

        // The line is parented under this star, and LerpLine grows it from here to the target.
        GameObject newLine = Instantiate(line, transform.position, transform.rotation) as GameObject;
        newLine.transform.SetParent(this.gameObject.transform);

        // Both ends stop fading once they are linked.
        obj.SendMessage("HaltFade");
        this.gameObject.SendMessage("HaltFade");

        LerpLine lerpLine = newLine.GetComponent<LerpLine>();
        lerpLine.isPlayerLine = true;
        lerpLine.startPos = this.gameObject.transform.position;
        lerpLine.endPos = obj.transform.position;
        lerpLine.started = true;

        // The cloud radius equals the link length, so a longer link spreads the new stars farther
        // out.
        starGen.genStarCloud(obj.transform.position, Mathf.Abs(Vector3.Distance(obj.transform.position, this.gameObject.transform.position)), obj.GetComponent<StarWord>().word);
    }

    public bool onSocietyConnect(GameObject obj)
    {
        ConnectStar connecter = obj.GetComponent<ConnectStar>();
        if (requiresConnection && connections.Count == 0 && !connecter.hasConnection())
        {
            return false;
        }
        if (connections.Count >= maxConnections)
        {
            return false;
        }
        if (connections.Contains(obj))
        {
            return false;
        }
        if (!connecter.Connect(this.gameObject))
        {
            return false;
        }
        connections.Add(obj);

        GameObject newLine = Instantiate(line, transform.position, transform.rotation) as GameObject;
        newLine.transform.SetParent(this.gameObject.transform);

        obj.SendMessage("HaltFade");
        this.gameObject.SendMessage("HaltFade");

        LerpLine lerpLine = newLine.GetComponent<LerpLine>();
        lerpLine.isPlayerLine = false;
        lerpLine.startPos = this.gameObject.transform.position;
        lerpLine.endPos = obj.transform.position;
        lerpLine.started = true;

        AudioManager.PlayConnect();
        return true;
    }

    /// <summary>
    /// Called by the other end of a link; it only records the link and draws no line.
    /// </summary>
    public bool Connect(GameObject obj)
    {
        if (connections.Count >= maxConnections)
        {
            return false;
        }
        if (connections.Contains(obj))
        {
            return false;
        }
        connections.Add(obj);
        return true;
    }

    /// <summary>
    /// A star with requiresConnection false counts as connected even when its list is empty.
    /// </summary>
    public bool hasConnection()
    {
        if (connections.Count == 0 && requiresConnection)
        {
            return false;
        }
        return true;
    }

    public void RegisterStarGenerator(StarGenerator sGen)
    {
        this.starGen = sGen;
    }
}
