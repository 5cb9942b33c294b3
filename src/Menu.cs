/*
 * Wraps one menu panel whose visibility is an Animator bool. IsOpen reads and writes that bool.
 * Each frame the panel accepts input and blocks raycasts only while the animator's base layer is
 * in the Open state, so closed or transitioning panels ignore clicks.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    private Animator _animator;
    private CanvasGroup _canvasGroup;

    public bool IsOpen
    {
        get { return _animator.GetBool("IsOpen"); }
        set { _animator.SetBool("IsOpen", value); }
    }

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _canvasGroup = GetComponent<CanvasGroup>();

        // Zeroing both offsets makes the rect match its anchors exactly.
        GetComponent<RectTransform>().offsetMax = GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
    }

    // Make it possible to enter menu by turning on the canvas group's interactible and block raycast property
    private void Update()
    {
        if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Open"))
        {
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
        }
        else
        {
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
        }
    }
}
