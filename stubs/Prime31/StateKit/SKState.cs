// Stand-in for Prime31 StateKit's SKState<T>: one state of an SKStateMachine<T>, with the machine and the
// shared context it was added with. The machine calls begin on entry, reason then update each tick, end on exit.
namespace Prime31.StateKit
{
	public abstract class SKState<T>
	{
		protected SKStateMachine<T> _machine;
		protected T _context;

		internal void setMachineAndContext(SKStateMachine<T> machine, T context)
		{
			_machine = machine;
			_context = context;
		}

		public virtual void begin()
		{
		}

		public virtual void reason()
		{
		}

		public abstract void update(float deltaTime);

		public virtual void end()
		{
		}
	}
}
