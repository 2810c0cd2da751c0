// Blurs the scene vertically by blurSize texture units; 0 leaves it as it is.
sampler TextureSampler : register(s0);
float blurSize;

float4 PixelShaderFunction(float2 texCoord : TEXCOORD0) : COLOR0
{
    float4 sum = tex2D(TextureSampler, texCoord - float2(0, blurSize)) * 0.25;
    sum += tex2D(TextureSampler, texCoord) * 0.5;
    sum += tex2D(TextureSampler, texCoord + float2(0, blurSize)) * 0.25;
    return sum;
}

technique Blur
{
    pass Pass1
    {
        PixelShader = compile ps_2_0 PixelShaderFunction();
    }
}
