/*
 * Shows rising, fading score text at a position and reuses the TextMesh objects from a queue. show
 * takes an idle text, or creates a child under this object when none is idle, and starts a
 * coroutine that raises it by FlyHeight over FlyTime while its alpha falls to zero, then hides it
 * and puts it back in the queue. The number of text objects grows to the most shown at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 飘字：得分时在角色位置显示 "+分数"，上升并淡出，文字对象循环使用
    /// </summary>
    public class FlyText : BaseManage<FlyText>
    {
        /// <summary>
        /// 飘字时长
        /// </summary>
        private const float FlyTime = 0.8f;
        /// <summary>
        /// 上升高度
        /// </summary>
        private const float FlyHeight = 1f;

        /// <summary>
        /// 空闲的文字对象
        /// </summary>
        private Queue<TextMesh> idleTexts = new Queue<TextMesh>();

        /// <summary>
        /// 显示飘字
        /// </summary>
        /// <param name="position">位置</param>
        /// <param name="score">分数</param>
        public void show(Vector3 position, int score)
        {
            TextMesh text = getText();
            text.text = "+" + score;
            text.transform.position = position;
            // A reused text still has the alpha 0 its last run ended with, so the color is reset
            // before it shows.
            text.color = Color.white;
            text.gameObject.SetActive(true);
            StartCoroutine(fly(text, position));
        }

        private TextMesh getText()
        {
            if (idleTexts.Count > 0)
            {
                return idleTexts.Dequeue();
            }
            GameObject go = new GameObject("FlyText");
            go.transform.SetParent(transform, false);
            return go.AddComponent<TextMesh>();
        }

        /// <summary>
        /// 上升并淡出，结束后隐藏并回收
        /// </summary>
        private IEnumerator fly(TextMesh text, Vector3 startPos)
        {
            float dur = 0;
            Color color = text.color;
            while (dur < FlyTime)
            {
                dur += Time.deltaTime;
                // Example: 0.4 s in, t = 0.5, so the text sits 0.5 up at half alpha; the clamp
                // keeps a last frame that overshoots FlyTime at t = 1.
                float t = Mathf.Clamp01(dur / FlyTime);
                text.transform.position = startPos + Vector3.up * (FlyHeight * t);
                color.a = 1 - t;
                text.color = color;
                yield return null;
            }
            text.gameObject.SetActive(false);
            idleTexts.Enqueue(text);
        }
    }
}
