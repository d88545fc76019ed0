/*
 * Lets plain C# objects join Unity's frame loop. Each RootChild, when constructed, finds the
 * scene's Pando and registers delegates for Start, Update, FixedUpdate and LateUpdate. Pando then
 * calls them in registration order from its own callbacks. The lists are created in Awake just
 * before InitProcess, so a RootChild built before that Awake has run fails on the add, as does one
 * built with no Pando in the scene. Coroutines and Invoke on a RootChild run on the Pando.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is the class for sending update, start and other events.
/// You have to inherit the class and implement InitProcess.
/// </summary>
public abstract class Pando : MonoBehaviour
{
    public delegate void UpdateProcess();

    public delegate void StartProcess();

    public delegate void FixedUpdateProcess();

    public delegate void LateUpdateProcess();

    List<UpdateProcess> updateList;
    List<StartProcess> startList;
    List<FixedUpdateProcess> fixedUpdateList;
    List<LateUpdateProcess> lateUpdateList;

    /// <summary>
    /// Write-only properties: each assignment appends a delegate rather than replacing one.
    /// </summary>
    public UpdateProcess AddUpdate
    {
        set { updateList.Add(value); }
    }

    public StartProcess AddStart
    {
        set { startList.Add(value); }
    }

    public FixedUpdateProcess AddFixedUpdate
    {
        set { fixedUpdateList.Add(value); }
    }

    public LateUpdateProcess AddLateUpdate
    {
        set { lateUpdateList.Add(value); }
    }

    private void Awake()
    {
        startList = new List<StartProcess>();
        updateList = new List<UpdateProcess>();
        fixedUpdateList = new List<FixedUpdateProcess>();
        lateUpdateList = new List<LateUpdateProcess>();
        InitProcess();
    }

    private void Start()
    {
        // Count is read on every pass, so a delegate registered during the loop is still called in
        // the same pass.
        for (int i = 0; i < startList.Count; i++)
        {
            startList[i]();
        }
    }

    private void Update()
    {
        for (int i = 0; i < updateList.Count; i++)
        {
            updateList[i]();
        }
    }

    private void FixedUpdate()
    {
        for (int i = 0; i < fixedUpdateList.Count; i++)
        {
            fixedUpdateList[i]();
        }
    }

    private void LateUpdate()
    {
        for (int i = 0; i < lateUpdateList.Count; i++)
        {
            lateUpdateList[i]();
        }
    }

    public abstract void InitProcess();
}

public abstract class RootChild
{
    Pando pando;

    public RootChild()
    {
        pando = GameObject.FindObjectOfType<Pando>();

        pando.AddStart = () => { StartInit(); };
        pando.AddUpdate = () => { Update(); };
        pando.AddFixedUpdate = () => { FixedUpdate(); };
        pando.AddLateUpdate = () => { LateUpdate(); };
    }

    public virtual void StartInit()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void FixedUpdate()
    {
    }

    public virtual void LateUpdate()
    {
    }

    public void StartCoroutine(System.Collections.IEnumerator method)
    {
        pando.StartCoroutine(method);
    }

    public void StopCoroutine(System.Collections.IEnumerator method)
    {
        pando.StopCoroutine(method);
    }

    public void StopAllCoroutines()
    {
        pando.StopAllCoroutines();
    }

    /// <summary>
    /// Calls this RootChild's method of that name after time seconds of game time; the Pando's own
    /// Invoke would look the name up on the Pando.
    /// </summary>
    public void Invoke(string nameMethod, float time)
    {
        // The local iterator captures nameMethod and time. After the wait, reflection looks up the
        // named instance method, public or not, on the runtime type and calls it with no
        // arguments.
        StartCoroutine(InvokeAfter());

        System.Collections.IEnumerator InvokeAfter()
        {
            yield return new WaitForSeconds(time);
            GetType().GetMethod(nameMethod, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
        }
    }
}
