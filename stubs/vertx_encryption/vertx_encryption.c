/* Stand-in for the native VertX encryption library (vertx_encryption.dll), which is not in the tree.
 * It exports the four entry points 023's VertXEncryptionService declares, with the argument lists
 * its P/Invoke declarations pass. The work is handed to OpenSSL's libcrypto:
 *   key      = HMAC-SHA256(shared seed, variable message)  (32 bytes)
 *   cipher   = AES-256-CBC with PKCS#7 padding; the output is a random 16-byte IV, then the cipher text
 *   version  = "1.0.0"
 * Return codes: 0 success, -1 bad argument, -2 output buffer too small, -3 the data does not decrypt
 * with this key, -4 libcrypto failure. The unit stand-in (stubs/VertXUnit) uses the same library. */
#include <stdlib.h>
#include <string.h>
#include <openssl/evp.h>
#include <openssl/hmac.h>
#include <openssl/rand.h>

#define KEY_SIZE 32
#define IV_SIZE 16
#define VERSION "1.0.0"

int vertx_generate_key(const char *variable_msg, const char *shared_seed, unsigned char *encryption_key, unsigned int keysize)
{
    unsigned int written = 0;
    if (variable_msg == NULL || shared_seed == NULL || encryption_key == NULL || keysize < KEY_SIZE)
        return -1;
    if (HMAC(EVP_sha256(), shared_seed, (int)strlen(shared_seed), (const unsigned char *)variable_msg,
             strlen(variable_msg), encryption_key, &written) == NULL || written != KEY_SIZE)
        return -4;
    return 0;
}

static int run_cipher(int encrypt, const unsigned char *key, const unsigned char *iv, const unsigned char *in, int in_len,
                      unsigned char *out, int *out_len)
{
    int len = 0, final_len = 0, ok;
    EVP_CIPHER_CTX *ctx = EVP_CIPHER_CTX_new();
    if (ctx == NULL)
        return -4;
    ok = EVP_CipherInit_ex(ctx, EVP_aes_256_cbc(), NULL, key, iv, encrypt)
         && EVP_CipherUpdate(ctx, out, &len, in, in_len)
         && EVP_CipherFinal_ex(ctx, out + len, &final_len);
    EVP_CIPHER_CTX_free(ctx);
    *out_len = len + final_len;
    return ok ? 0 : (encrypt ? -4 : -3);
}

int vertx_encrypt(const char *plain_data, unsigned int plain_data_len, char *encrypted_data, unsigned int encrypted_data_size,
                  unsigned int *encrypted_data_len, const unsigned char *encryption_key)
{
    int len = 0, rc;
    if (plain_data == NULL || encrypted_data == NULL || encrypted_data_len == NULL || encryption_key == NULL)
        return -1;
    if (encrypted_data_size < IV_SIZE + (plain_data_len / 16 + 1) * 16)
        return -2;
    if (RAND_bytes((unsigned char *)encrypted_data, IV_SIZE) != 1)
        return -4;
    rc = run_cipher(1, encryption_key, (unsigned char *)encrypted_data, (const unsigned char *)plain_data, (int)plain_data_len,
                    (unsigned char *)encrypted_data + IV_SIZE, &len);
    if (rc == 0)
        *encrypted_data_len = IV_SIZE + (unsigned int)len;
    return rc;
}

int vertx_decrypt(const char *encrypted_data, unsigned int encrypted_data_len, char *plain_data, unsigned int plain_data_size,
                  unsigned int *plain_data_len, const unsigned char *encryption_key)
{
    int len = 0, rc;
    if (encrypted_data == NULL || plain_data == NULL || plain_data_len == NULL || encryption_key == NULL
        || encrypted_data_len < 2 * IV_SIZE || encrypted_data_len % 16 != 0)
        return -1;
    /* The plain text is at most the cipher text less the IV; one more byte for the terminating NUL. */
    if (plain_data_size < encrypted_data_len - IV_SIZE + 1)
        return -2;
    /* libcrypto may write a block more than it keeps while decrypting: it works in a buffer of its own. */
    unsigned char *work = malloc(encrypted_data_len);
    if (work == NULL)
        return -4;
    rc = run_cipher(0, encryption_key, (const unsigned char *)encrypted_data, (const unsigned char *)encrypted_data + IV_SIZE,
                    (int)(encrypted_data_len - IV_SIZE), work, &len);
    if (rc == 0)
    {
        memcpy(plain_data, work, (size_t)len);
        plain_data[len] = '\0';
    }
    free(work);
    if (rc != 0)
        return rc;
    *plain_data_len = (unsigned int)len;
    return 0;
}

int vertx_get_version(char *version, unsigned int version_size)
{
    if (version == NULL || version_size < sizeof(VERSION))
        return -1;
    memcpy(version, VERSION, sizeof(VERSION));
    return 0;
}
