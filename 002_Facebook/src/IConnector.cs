public interface IConnector
{
	void Initialize();

	/**
	CanShow is false in cases where the ad is not available
	*/
    bool CanShow { get; }


	/**
	Call Show to show the ad, Call it only after checking that CanShow is true.

	*/
    void Show();

}
