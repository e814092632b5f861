/*
 * Base for pages, each of which reports its GameState. UIService parents new windows under the
 * page it finds.
 */
namespace Leaf
{
	using UnityEngine;

	public abstract class PageBase : MonoBehaviour
	{
		public abstract GameState.State PageStage { get; }

		protected virtual void Awake()
		{
		}
	}
}
