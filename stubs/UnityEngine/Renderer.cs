// Stand-in for UnityEngine.Renderer: keeps its materials (material/materials give this renderer its own copies, as Unity) and reports bounds; draws nothing.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		private bool m_Enabled = true;

		[SerializeField]
		private Material[] m_Materials = new Material[0];

		/// <summary>
		/// Which slots hold this renderer's own copies; a clone starts without any.
		/// </summary>
		[NonSerialized]
		private Material[] ownCopies = new Material[0];

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { SetSlot0(value); }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { SetAll(value); }
		}

		/// <summary>
		/// The first material, copied for this renderer on the first read.
		/// </summary>
		public Material material
		{
			get
			{
				if (m_Materials.Length == 0)
				{
					return null;
				}
				Instance(0);
				return m_Materials[0];
			}
			set { SetSlot0(value); }
		}

		/// <summary>
		/// Every material, each copied for this renderer on the first read.
		/// </summary>
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_Materials.Length; i++)
				{
					Instance(i);
				}
				return (Material[])m_Materials.Clone();
			}
			set { SetAll(value); }
		}

		/// <summary>
		/// World-space box around the mesh (or a TextMesh's text) on this object.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Bounds local;
				MeshFilter filter = GetComponent<MeshFilter>();
				TextMesh textMesh = GetComponent<TextMesh>();
				if (filter != null && filter.sharedMesh != null)
				{
					local = filter.sharedMesh.bounds;
				}
				else if (textMesh != null)
				{
					local = textMesh.LocalBounds();
				}
				else
				{
					return new Bounds(transform.position, Vector3.zero);
				}
				return ToWorld(local);
			}
		}

		private Bounds ToWorld(Bounds local)
		{
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
				Vector3 world = transform.TransformPoint(corner);
				min = Vector3.Min(min, world);
				max = Vector3.Max(max, world);
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}

		private void Instance(int slot)
		{
			if (ownCopies == null || ownCopies.Length != m_Materials.Length)
			{
				ownCopies = new Material[m_Materials.Length];
			}
			Material current = m_Materials[slot];
			if (current != null && !ReferenceEquals(ownCopies[slot], current))
			{
				Material copy = new Material(current);
				copy.name = current.name + " (Instance)";
				m_Materials[slot] = copy;
				ownCopies[slot] = copy;
			}
		}

		private void SetSlot0(Material value)
		{
			if (m_Materials.Length == 0)
			{
				m_Materials = new Material[1];
			}
			m_Materials[0] = value;
		}

		private void SetAll(Material[] value)
		{
			m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
		}
	}
}
