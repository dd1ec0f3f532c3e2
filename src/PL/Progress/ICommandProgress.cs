namespace Quest.DataCompare.PL.Progress
{
	/// <summary>
	/// Progress of a long command, shown by the host; the host can ask to cancel it.
	/// </summary>
	public interface ICommandProgress
	{
		void SetCaption(string caption);
		int CurrentStep { get; set; }
		int CurrentIndex { get; set; }
		bool IsCancellationRequested { get; }
	}
}
