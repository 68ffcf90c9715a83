/*
 * Pulses the mesh material's alpha along a sine wave, between m_MinAlpha and the alpha the
 * material had at Start.
 */
using UnityEngine;

public class MatAlphaScript : MonoBehaviour
{
	MeshRenderer m_MeshRen;
	Color m_DefaultMatColor;
	
	public float m_MinAlpha = 0.25f;
	public float m_Rate = 1f;
	
	void Start()
	{
		m_MeshRen = GetComponent<MeshRenderer>();
		m_DefaultMatColor = m_MeshRen.material.GetColor( "_Color" );

		UpdateAlpha( 0f );
	}
	
	void UpdateAlpha( float alpha )
	{
		Color curMatColor = m_DefaultMatColor;
	
		curMatColor.a = alpha;
		m_MeshRen.material.SetColor( "_Color", curMatColor );
	}
	
	void Update ()
	{
		// Maps the sine onto 0..1. With a minimum of 0.25 and an original alpha of 1, alpha swings
		// from 0.25 to 1 once every 2π/m_Rate seconds.
		float sinVal = ( Mathf.Sin( Time.time * m_Rate ) + 1f ) / 2f;
		
		UpdateAlpha( m_MinAlpha + (sinVal*(m_DefaultMatColor.a-m_MinAlpha) ) );
	}

}
