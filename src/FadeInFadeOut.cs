/*
 * Fades the alpha of a set of materials through the color property named by colorName, by default
 * the instances of every child renderer. FadeIn and FadeOut restart a CustomUpdate that repeats
 * every 0.05 seconds and stops after blendTime seconds. SetAlpha and SetColor write the materials
 * at once but leave currentAlpha unchanged, so a later fade starts from the stored value.
 */
using UnityEngine;

public class FadeInFadeOut : MonoBehaviour {
	
	public Material[] childMaterials;
	
	float currentAlpha ;
	float blend = 0;
	
	int fading = 1;
	float timeStep = 0.05f;
	
	float blendTime = 2.5f;

	string colorName = "_Color" ;
	public string ColorName {
			set { 
				colorName = value;
				}
		}

	public float _MaxAlpha = 1.0f;
	
	public float BlendTime {
		set { blendTime = value; }
	}
		
	public float CurrentAlpha{
		get{return currentAlpha;}
		set{currentAlpha = value;}
	}

	void Start () {
		
		// Filled only when no array was assigned. Renderer.material returns a per-renderer
		// instance, so each renderer's own copy is the one that fades.
		if(childMaterials == null)
		{
			Renderer[] rs = GetComponentsInChildren<Renderer>();
			childMaterials = new Material[rs.Length];
			for(int i=0; i<rs.Length;++i)
			{
				Renderer r = rs[i];
				childMaterials[i] = r.material;
			}
		}	
	}	

	public void SetAlpha(float alpha)
	{
		alpha = Mathf.Clamp(alpha ,0.0f, 1.0f );
		if(childMaterials == null)
		{
			Renderer[] rs = GetComponentsInChildren<Renderer>();
			childMaterials = new Material[rs.Length];
			for(int i=0; i<rs.Length;++i)
			{
				Renderer r = rs[i];
				childMaterials[i] = r.material;
			}
		}
		for(int i=0; i<childMaterials.Length; ++i)
		{
			Material m = childMaterials[i];
			if(m.HasProperty(colorName))
			{
				Color c = m.GetColor(colorName);
				c.a = alpha ;
				m.SetColor(colorName,c);
			}
		}
	}

	public void SetColor(Color color)
	{
		if(childMaterials == null)
		{
			Renderer[] rs = GetComponentsInChildren<Renderer>();
			childMaterials = new Material[rs.Length];
			for(int i=0; i<rs.Length;++i)
			{
				Renderer r = rs[i];
				childMaterials[i] = r.material;
			}
		}
		for(int i=0; i<childMaterials.Length; ++i)
		{
			Material m = childMaterials[i];
			if(m.HasProperty(colorName))
			{
				m.SetColor(colorName,color);
			}
		}
	}

	
	public void FadeIn(){
		// CancelInvoke stops a fade already running, so reversing mid-fade continues from the
		// current alpha.
		CancelInvoke();
		fading = 1;
		blend = 0;
		InvokeRepeating("CustomUpdate",0,timeStep);	
	}
	
	public void FadeOut(){
		CancelInvoke();
		fading = -1;
		blend = 0;
		InvokeRepeating("CustomUpdate",0,timeStep);	
	}
	
	void CustomUpdate(){
		
		blend += timeStep;
		
		if(fading > 0){
			// With the defaults, each tick moves alpha by 0.05 / 2.5 = 0.02, so a full 0→1 fade
			// takes 50 ticks. A _MaxAlpha below 1 caps the fade-in there.
			currentAlpha += ( timeStep / blendTime ) ;
		}else{
			currentAlpha -= ( timeStep / blendTime );
		}
		
		currentAlpha = Mathf.Clamp(currentAlpha, 0.0f , _MaxAlpha );
				
		for(int i=0; i<childMaterials.Length; ++i){
			Material m = childMaterials[i];
			
			if(m.HasProperty(colorName))
			{
				Color c = m.GetColor(colorName);
				c.a = currentAlpha ;
				m.SetColor(colorName,c);
			}
		}
		
		if(blend >= blendTime){
			CancelInvoke();
		}
	}
	
	
}
