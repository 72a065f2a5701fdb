/*
 * Fits the camera and UI to the screen's aspect ratio and lifts the bottom UI bars above an ad
 * banner. Awake scales the orthographic size and backgrounds for screens taller than 1.8:1. It
 * also records the first scroll's height as the base that the banner methods adjust. Banner
 * changes are applied at the end of the frame through coroutines.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CameraScaler : MonoBehaviour {

	public List<GameObject> m_Background;
	public CanvasScaler m_Canvas;
	public CanvasScaler m_CanvasIngame;
	public float scale = 1f;

    public List<RectTransform> m_BottomBars;
    public List<RectTransform> m_Scrolls;
    private float m_ScrollDefaultH;

    public void OnBannerSizeUpdated(float bannerHeight)
    {
        StartCoroutine(coOnBannerSizeUpdated(bannerHeight));
    }

    IEnumerator coOnBannerSizeUpdated(float bannerHeight)
    {
        yield return new WaitForEndOfFrame();
        
        // Converts banner pixels into canvas units on top of a -200 base, with -180 as the floor.
        // Example: a 150 px banner on a 1920 px screen with a 1920-unit canvas gives -50; a
        // zero-height banner gives -180.
        float newY = -200 + bannerHeight / Screen.height * m_Canvas.GetComponent<RectTransform>().sizeDelta.y;

        if (newY < -180)
        {
            newY = -180;
        }

        for (int i = 0; i < m_BottomBars.Count; i++)
        {
            m_BottomBars[i].anchoredPosition = new Vector2(0, newY);
        }

        for (int i = 0; i < m_Scrolls.Count; i++)
        {
            // Scroll height becomes the default minus newY, so an offset of -50 adds 50 units.
            m_Scrolls[i].sizeDelta = new Vector2(m_Scrolls[i].sizeDelta.x, m_ScrollDefaultH - newY);
        }
    }

    IEnumerator coRestoreBottomPos()
    {
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < m_BottomBars.Count; i++)
        {
            m_BottomBars[i].anchoredPosition = new Vector2(0, 0);
        }

        for (int i = 0; i < m_Scrolls.Count; i++)
        {
            m_Scrolls[i].sizeDelta = new Vector2(m_Scrolls[i].sizeDelta.x, m_ScrollDefaultH);
        }
    }

    public void RestoreBottomPos()
    {
        StartCoroutine(coRestoreBottomPos());
    }

	void Awake () {
		Camera thisCam = GetComponent<Camera> ();

		float aspectRatio = (float)Screen.height / (float)Screen.width;

        float orthographicSize = thisCam.orthographicSize;

		// Example: 1080x2340 gives 2.1667, so scale is about 2.1667/1.7778 ≈ 1.22. The camera size
		// and backgrounds grow by that factor, and both canvases match width.
		if (aspectRatio > 1.8f)
        {
            if (aspectRatio >= 2.1f)
            {
                scale = aspectRatio / 1.7777778f;

                thisCam.orthographicSize = orthographicSize * scale;

                for (int i = 0; i < m_Background.Count; i++)
                {
                    m_Background[i].transform.localScale = new Vector3(1f * scale, 1f * scale, 1);
                }

                m_Canvas.matchWidthOrHeight = 0;
                m_CanvasIngame.matchWidthOrHeight = 0;
            }
			else
			{
                scale = aspectRatio / 1.7777778f;

                thisCam.orthographicSize = orthographicSize * scale;
				
				for (int i = 0; i < m_Background.Count; i++)
				{
					m_Background[i].transform.localScale = new Vector3(1f * scale, 1f * scale, 1);
				}

				m_Canvas.matchWidthOrHeight = 0;
                m_CanvasIngame.matchWidthOrHeight = 0;
			}
		}

        // m_Scrolls must hold at least one entry here.
        m_ScrollDefaultH = m_Scrolls[0].sizeDelta.y;
	}
}
