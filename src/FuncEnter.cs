/*
 * Tags a function entry with its FunctionType and shows or hides its tip object, and SetTip does
 * nothing when m_TipObj is unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class FuncEnter : MonoBehaviour
{
    public FunctionType mFunctionType;

    public GameObject m_TipObj;

    void Start()
    {
    }

    void Update()
    {

    }

    public void SetTip(bool visible)
    {
        if (m_TipObj != null)
        {
            m_TipObj.SetActive(visible);
        }
    }
}
