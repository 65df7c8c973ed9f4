/*
 * Each time DelegateEventHandle.OnSkillUp fires while this object is enabled, spawns a copy of the
 * skill-up effect prefab under this object. Removal of the copy is handed to an ObjKiller with a
 * 5-second mAliveTime.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LobbyUIEffect : MonoBehaviour
{

	public GameObject mSkillUpEffect;

	void Start()
	{
	}

	void OnEnable()
	{
		DelegateEventHandle.OnSkillUp += SkillUpEffect;
	}

	void OnDisable()
	{
		DelegateEventHandle.OnSkillUp -= SkillUpEffect;
	}

	void SkillUpEffect(SkillChain sc)
	{
		if (mSkillUpEffect == null)
		{
			return;
		}
		GameObject copyEffect = Instantiate(mSkillUpEffect);
		RectTransform copyObjRect = copyEffect.GetComponent<RectTransform>();
		// SetParent keeps world position by default, so the local position, scale and rotation are
		// reset afterwards.
		copyObjRect.SetParent(GetComponent<RectTransform>());
		copyObjRect.anchoredPosition3D = Vector3.zero;
		copyObjRect.localScale = Vector3.one;
		copyObjRect.localEulerAngles = Vector3.zero;

		ObjKiller objKiller = copyEffect.AddComponent<ObjKiller>();
		objKiller.mAliveTime = 5.0f;
	}

	void Update()
	{
	}
}
