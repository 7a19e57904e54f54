/*
 * Runs a radio-search quest. Entering the radio point shows a help icon, and pressing E while it
 * shows builds a queue of m_PointsCount random targets in the unit square and starts the radio on
 * the first. Each time the radio reaches its target, OnTargetCatch shows a hero comment and, after
 * a short pause, moves on to the next target. After the last target the quest completes.
 * OnCompleteBefore hides the radio and unsubscribes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class EastRadio : QuestBase {

    [Header("Quest")]
    [SerializeField] protected Radio.Radio m_Radio;
    [SerializeField] protected int m_PointsCount = 5;
    [SerializeField] protected string m_InTriggerComment;
    [SerializeField] protected string[] m_HeroComments;

    [Header("UI")]
    [SerializeField] private GameObject m_UseRadioHelpIcon;

    protected Queue<Vector2> m_Points;

    public void OnRadioPoint()
    {
        m_UseRadioHelpIcon.SetActive(true);
        Subtitles.instance.Show("ГГ", m_InTriggerComment, 0f);
    }

    public void OnExitRadioPoint() {
        m_UseRadioHelpIcon.SetActive(false);
    }

    protected override void OnCompleteBefore() {
        base.OnCompleteBefore();

        m_Radio.gameObject.SetActive(false);
        m_Radio.onEnterTargetRadius.RemoveListener(OnTargetCatch);
    }

    private void SetNextTarget() {
        m_Radio.target = m_Points.Dequeue();
        m_Radio.gameObject.SetActive(true);
    }

    private void OnTargetCatch() {
        string comment = string.Empty;
        // After the first dequeue of 5 points, Count is 4, so the index is 0. The last catch uses
        // index 4. A missing entry leaves the comment empty, so no subtitle is shown.
        try { comment = m_HeroComments[m_PointsCount - m_Points.Count - 1]; }
        catch {}
        if(!string.IsNullOrEmpty(comment))
            Subtitles.instance.Show("Главный герой", comment, 0f);

        if(m_Points.Count == 0) 
            StartCoroutine(DoEndQuest());
        else StartCoroutine(DoSetNextTarget());
    }

    private IEnumerator DoSetNextTarget() {
        // The listener is off during the pause, so staying inside the radius cannot trigger extra
        // catches.
        m_Radio.onEnterTargetRadius.RemoveListener(OnTargetCatch);
        yield return new WaitForSeconds(1f);
        m_Radio.onEnterTargetRadius.AddListener(OnTargetCatch);
        SetNextTarget();
    }

    private IEnumerator DoEndQuest() {
        m_Radio.onEnterTargetRadius.RemoveListener(OnTargetCatch);
        yield return new WaitForSeconds(1.5f);
        // Setting isComplete hands completion to the QuestBase logic.
        isComplete = true;
    }

    protected Vector2[] GetRandomPoints(int count) {
        Vector2[] ret = new Vector2[count]; 
        for(int i = 0; i < count; i++) {
            // Both coordinates are drawn from [0, 1].
            ret[i] = new Vector2(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));
        }
        return ret;
    }

    protected override void Update() {
        base.Update();

        // The help icon works as the gate: it is hidden straight after starting, so E cannot
        // restart the search until the player re-enters the point.
        if(m_UseRadioHelpIcon.activeSelf && Input.GetKeyDown(KeyCode.E)) {
            m_Points = new Queue<Vector2>(GetRandomPoints(m_PointsCount));
            m_Radio.onEnterTargetRadius.AddListener(OnTargetCatch);
            SetNextTarget();
            m_UseRadioHelpIcon.SetActive(false);
        }
    }
}
