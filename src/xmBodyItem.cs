/*
 * Drives a character's hit tint and face expressions. Awake collects every child renderer's
 * material and remembers the first one's _Color. Start runs an endless loop while a face renderer
 * is set: it blinks while the expression is Normal and sometimes switches to Happy or Crazy. Those
 * expressions return to Normal after 3 seconds. Every expression change picks a cell of a 4x4 face
 * sheet through SetFaceSpriteIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class xmBodyItem : MonoBehaviour {
    public Animator m_anim;
    public Transform m_headT;
    public Transform m_bodyT;
    public MeshRenderer m_FaceMat;
    public List<Material> m_materials = new List<Material>();

    private Color color;
    public ExpressionType m_ExpressionType = ExpressionType.Normal;

    void Awake()
    {
        // Reading Renderer.material gives each renderer its own material instance, so tinting here
        // does not change shared materials.
        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
        if (renderers.Length > 0)
        {
            foreach (MeshRenderer item in renderers)
            {
                m_materials.Add(item.material);
            }
        }

        // If the first material lacks _Color, color keeps its default value, and NormalColor will
        // restore to that.
        if (m_materials.Count > 0 && m_materials[0].HasProperty("_Color"))
        {
            color = m_materials[0].color;
        }
    }

     IEnumerator Start()
    {
        if (m_FaceMat != null)
        {
            while (true)
            {
                if (m_ExpressionType == ExpressionType.Normal)
                {
                    StartCoroutine(FaceBlinkAnim(5));
                }
                // Each cycle waits between 0.2 and 5 seconds.
                yield return new WaitForSeconds(Random.Range(0.2f, 5f));

                // Random.Range(1,101) returns 1 to 100, so about 20 in 100 cycles pick an
                // expression. rand is then 1, 2 or 3, and 3 changes nothing.
                if (Random.Range(1, 101) > 80)
                {
                    int rand = Random.Range(1, 4);
                    if (rand == 1)
                    {
                        StartCoroutine(Happy());
                    }
                    else if (rand == 2)
                    {
                        StartCoroutine(Crazy());
                    }
                }
            }
        }
    }

    void NormalColor()
    {
        foreach (Material mat in m_materials)
        {
            mat.color = color;
        }
    }

    public void HitEffect()
    {
        foreach (Material mat in m_materials)
        {
            mat.color = Color.cyan;
        }
        // Cancelling first means repeated hits push the restore back, so the cyan lasts 0.2 s
        // after the last hit.
        CancelInvoke("NormalColor");
        Invoke("NormalColor", 0.2f);
    }

    public IEnumerator Sad()
    {
        if (m_FaceMat == null)
            yield break;

        m_ExpressionType = ExpressionType.Sad;
        // Sad never schedules a return to Normal, so it stays until another expression is set.
        SetFaceSpriteIndex(7);
        yield return null;
    }

    public IEnumerator Happy()
    {
        if (m_FaceMat == null)
            yield break;

        m_ExpressionType = ExpressionType.Happy;
        SetFaceSpriteIndex(6);

        yield return new WaitForSeconds(3f);
        StartCoroutine(Normal());
    }

    public IEnumerator Crazy()
    {
        if (m_FaceMat == null)
            yield break;

        m_ExpressionType = ExpressionType.Crazy;
        SetFaceSpriteIndex(5);

        yield return new WaitForSeconds(3f);

        StartCoroutine(Normal());
    }


    public IEnumerator Normal()
    {
        if (m_FaceMat == null)
            yield break;

        SetFaceSpriteIndex(0);
        m_ExpressionType = ExpressionType.Normal;
        yield return new WaitForSeconds(3f);
    }

    /// <summary>
    /// Cell offsets step by 0.25 on the 4x4 sheet. For example, index 6 gives X = 6 % 4 * 0.25 =
    /// 0.5 and Y = 6 / 4 * 0.25 = 0.25, because of integer division.
    /// </summary>
    void SetFaceSpriteIndex(int index)
    {
        // 4x4
        float offset_X = 0f;
        float offset_Y = 0f;
        if (index < 4)
        {
            offset_X = index * 0.25f;
        }
        else
        {
            offset_X = index % 4 * 0.25f;
            offset_Y = index / 4 * 0.25f;
        }
        m_FaceMat.material.SetTextureOffset("_MainTex", new Vector2(offset_X, offset_Y));
    }

    /// <summary>
    /// With animNum 5, it shows cells 0 to 4 and then 3 back to 0, one every 0.03 s, about 0.27 s
    /// in all.
    /// </summary>
    public IEnumerator FaceBlinkAnim(int animNum)
    {
        int key = 0;
        while (key < animNum)
        {
            yield return new WaitForSeconds(0.03f);
            SetFaceSpriteIndex(key);
            key++;
        }

        while (key > 0)
        {
            key--;
            yield return new WaitForSeconds(0.03f);
            SetFaceSpriteIndex(key);
        }
    }


}
