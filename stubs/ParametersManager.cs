// Stand-in for the maker's ParametersManager: the brick and its models; a missing name gives null.
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;

namespace ParametersManager.Architecture
{
	public interface IParametersManagerPort
	{
		IModel GetModel(string modelId);
	}

	public class ParametersManagerBrick : Dictionary<string, IModel>, IParametersManagerPort
	{
		public IModel GetModel(string modelId)
		{
			return modelId != null && ContainsKey(modelId) ? this[modelId] : null;
		}
	}
}

namespace ParametersManager.Valorizations.Model
{
	public interface IModel : IDictionary<string, Configuration>
	{
		Configuration GetConfiguration(string id);
	}

	public class Model : Dictionary<string, Configuration>, IModel
	{
		public Configuration GetConfiguration(string id)
		{
			return ContainsKey(id) ? this[id] : null;
		}
	}

	public class Configuration : List<Parameter>
	{
		public Parameter GetParameter(string id)
		{
			return Find(p => p.Id == id);
		}
	}

	public class Parameter : List<ModelAttribute>
	{
		public readonly string Id;

		public Parameter(string id, params ModelAttribute[] attributes) : base(attributes)
		{
			Id = id;
			ForEach(a => a.Parent = this);
		}

		public IAttribute GetAttribute(string id)
		{
			return Find(a => a.Id == id);
		}
	}
}

namespace ParametersManager.Valorizations.Attributes
{
	public delegate void IAttributeValueChangedHandler(object sender, IAttribute attribute);

	public interface IAttribute
	{
		Parameter Parent { get; }
		object Value { get; set; }
		bool AsBoolean();
		event IAttributeValueChangedHandler ValueChanged;
	}

	public class ModelAttribute : IAttribute
	{
		public readonly string Id;
		private object m_value;

		public ModelAttribute(string id, object value)
		{
			Id = id;
			m_value = value;
		}

		public Parameter Parent { get; set; }
		public event IAttributeValueChangedHandler ValueChanged;

		public object Value
		{
			get { return m_value; }
			set
			{
				m_value = value;
				ValueChanged?.Invoke(this, this);
			}
		}

		public bool AsBoolean()
		{
			return System.Convert.ToBoolean(m_value);
		}
	}
}
