/// <summary>
/// Contract for anything whose ELifeState can be set and read.
/// </summary>
public interface Life
{	
	void setLifeState(ELifeState state);

	ELifeState getLifeState();
}
