/*
 * Turns pointer input on one UI element into a pick-up, drag and put-down cycle, moving its
 * RectTransform with the pointer and reporting each stage through the public callbacks.
 * StaticPointId is shared by every instance, so only one pointer can hold a draggable at a time,
 * and selfId marks which instance holds it. A press claims the id and picks the element up. A
 * release without a drag, or the end of a drag once OnEndDragAction has finished, puts the element
 * down and frees the id.
 */
using System;
using System.Threading.Tasks;
using SelroVan;
using Zero;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace IL
{
	public class PanelDraggable: AView
    {
		private Vector2 startPanelPos;
		private Vector2 startDragPos;
		private bool isDragging = false;
		private bool hasPointerDown = false;
		
		/// <summary>
		/// -100 means no pointer is held; IsValidPointerId accepts only values above it.
		/// </summary>
		private int selfId = -100;
		private static int StaticPointId = -100;
		
		public System.Action OnPickUpAction;
		public System.Action OnPutDownAction;
		public System.Action OnDragAction;
		public System.Func<Task> OnEndDragAction;

        protected override void OnEnable()
        {
			PointerDownEventListener.Get(gameObject).onEvent += OnPointerDown;
			PointerUpEventListener.Get(gameObject).onEvent += OnPointerUp;
			PointerBeginDragEventListener.Get(gameObject).onEvent += OnBeginDrag;
			PointerDragEventListener.Get(gameObject).onEvent += OnDrag;
			PointerEndDragEventListener.Get(gameObject).onEvent += OnEndDrag;
		}
		
        protected override void OnDisable()
        {
			PointerDownEventListener.Get(gameObject).onEvent -= OnPointerDown;
			PointerUpEventListener.Get(gameObject).onEvent -= OnPointerUp;
			PointerBeginDragEventListener.Get(gameObject).onEvent -= OnBeginDrag;
			PointerDragEventListener.Get(gameObject).onEvent -= OnDrag;
			PointerEndDragEventListener.Get(gameObject).onEvent -= OnEndDrag;
		}
		
		private static bool IsValidPointerId(int pointerId)
		{
			return pointerId > -100;
		}
		
		private void OnPointerDown(PointerEventData eventData)
		{
			if (IsValidPointerId(StaticPointId) && eventData.pointerId != StaticPointId) return;
			StaticPointId = eventData.pointerId;
			selfId = StaticPointId;
			
			hasPointerDown = true;
			OnPickUpAction?.Invoke();
		}
		
		private void OnPointerUp(PointerEventData eventData)
		{
			if (!IsValidPointerId(StaticPointId) || eventData.pointerId != StaticPointId || StaticPointId != selfId)
				return;
			// During a drag, putting down and freeing the id are left to OnEndDrag, so only one
			// put-down happens.
			if (isDragging)
				return;
			CardBackToHome();
			StaticPointId = -100;
			selfId = -100;
		}
		
		private void OnBeginDrag(PointerEventData eventData)
		{
			
			if (!IsValidPointerId(StaticPointId) || eventData.pointerId != StaticPointId || StaticPointId != selfId || !hasPointerDown)
				return;
			isDragging = true;
			startPanelPos = rectTransform.anchoredPosition;
			startDragPos = Utils.UIPosFromPointerPosition(eventData.position);
		}

		private void OnDrag(PointerEventData eventData)
		{
			if (!IsValidPointerId(StaticPointId) || eventData.pointerId != StaticPointId || StaticPointId != selfId || !hasPointerDown)
				return;
			// The element moves by the pointer's travel since OnBeginDrag. For example, a start
			// position of (0,0) with the pointer going from (100,100) to (130,160) gives (30,60).
			var pos = startPanelPos + (Utils.UIPosFromPointerPosition(eventData.position) - startDragPos);
			rectTransform.anchoredPosition = pos;
			OnDragAction?.Invoke();
		}
		
		private async void OnEndDrag(PointerEventData eventData)
		{
			if (!IsValidPointerId(StaticPointId) || eventData.pointerId != StaticPointId || StaticPointId != selfId || !hasPointerDown)
				return;
			// The id is freed before the callback is awaited, so other presses are accepted while
			// it runs.
			StaticPointId = -100;
			selfId = -100;
			
			isDragging = false;
			if (OnEndDragAction != null)
				await OnEndDragAction();
			CardBackToHome();
		}
		
		private void CardBackToHome()
		{
			hasPointerDown = false;
			OnPutDownAction?.Invoke();
		}
	}
}
