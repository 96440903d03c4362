/*
 * Sprite-based 2D interactable that shows a pooled effect while it is hovered and interactable,
 * and passes click down and click up to overridable hooks. Whether it is interactable is the
 * enabled state of its trigger collider. Whether an effect exists is read from the effect
 * reference itself, so that reference also serves as the ShowFX flag.
 */
using UnityEngine;

namespace Com.Common.GUI.Interactables
{
	[RequireComponent(typeof(SpriteRenderer), typeof(BoxCollider2D))]
	public class FXInteractable : Interactable
	{
		[SerializeField] private bool m_IsInteractable;
		[SerializeField] private E_PoolEnum m_InteractableFX;

		[SerializeField, HideInInspector] private SpriteRenderer m_Renderer;
		[SerializeField, HideInInspector] private BoxCollider2D m_Collider;

		PoolObject m_CurrentFx;

		protected bool ShowFX
		{
			get => m_CurrentFx != null;
			set
			{
				// An effect is spawned only when none exists, so repeated hovers never stack
				// effects; the pooled object is placed at this transform's position and parented
				// to it.
				if (value&&m_CurrentFx==null)
				{

					m_CurrentFx = PoolManager.Instance.ReuseObject(m_InteractableFX, transform.position, default, null, transform).
						GetComponent<PoolObject>();
				}
				else if(!value&&m_CurrentFx!=null)
				{
					m_CurrentFx.DisposeObject();
					m_CurrentFx = null;
				}
			}
		}
		/// <summary>
		/// Turning interaction off here means disabling the collider.
		/// </summary>
		public virtual bool IsInteractable
		{
			get => m_Collider.enabled;
			protected set => m_Collider.enabled = value;
		}

		public Sprite Visual { get => m_Renderer.sprite; set => m_Renderer.sprite = value; }

		protected virtual void DoClickDown() { }
		protected virtual void DoClickUp() { }

		#region I_Interactable methods

		public override void OnHover()
		{
			base.OnHover();

			if (IsInteractable)
			{
				ShowFX = true;
			}
		}

		public override void OnExit()
		{
			base.OnExit();
			ShowFX = false;
		}

		public override void OnClick()
		{
			base.OnClick();

			DoClickDown();
		}

		public override void OnClickUp()
		{
			base.OnClickUp();

			DoClickUp();
		}

		#endregion

		protected virtual void OnValidate()
		{
			if (!m_Renderer)
			{
				m_Renderer = GetComponent<SpriteRenderer>();
			}
			if (!m_Collider)
			{
				m_Collider = GetComponent<BoxCollider2D>();
				// The collider is set as a trigger only when it is first cached, not on later
				// validations.
				m_Collider.isTrigger = true;
			}
		}

		protected virtual void Awake()
		{
			ShowFX = false;
		}
	}
}
